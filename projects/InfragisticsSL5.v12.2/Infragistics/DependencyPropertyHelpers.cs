/*
 * Lets a dependency property change only through its DependencyPropertyKey. The key's SetValue and
 * ClearValue extensions record the expected new value on the shared wrapper, and the wrapper's
 * change callback throws unless the incoming value matches it before forwarding to the real
 * callback.
 */
using System;
using System.Windows;

namespace Infragistics
{
    internal class PropertyChangeCallbackWrapper
    {
        private PropertyChangedCallback _changeCallback;

        /// <summary>
        /// Holds the value that a key-based set or clear is about to produce. Between calls it is
        /// UnsetValue, a private sentinel that no other value equals, so any change made without
        /// the key fails the check.
        /// </summary>
        [ThreadStatic]
        internal object TargetValue = UnsetValue;

        internal PropertyChangeCallbackWrapper(PropertyChangedCallback callback)
        {
            _changeCallback = callback;
        }

        private static readonly object UnsetValue = new object();

        public void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!Object.Equals(this.TargetValue, e.NewValue))
            {
                throw new InvalidOperationException();
            }

            if (null != _changeCallback)
            {
                _changeCallback(d, e);
            }
        }
    }

    internal class DependencyPropertyKey
    {
        internal readonly DependencyProperty DependencyProperty;
        internal readonly PropertyChangeCallbackWrapper Wrapper;
        internal readonly object DefaultValue;

        /// <summary>
        /// The property and the wrapper are both required, while the default value may be null.
        /// ClearValue treats this default as the value the property returns to once cleared.
        /// </summary>
        internal DependencyPropertyKey(DependencyProperty property, PropertyChangeCallbackWrapper wrapper, object defaultValue)
        {
            if (null == property)
            {
                throw new ArgumentNullException("property");
            }

            if (null == wrapper)
            {
                throw new ArgumentNullException("wrapper");
            }

            this.DependencyProperty = property;
            this.Wrapper = wrapper;
            this.DefaultValue = defaultValue;
        }
    }

    internal static class DependencyObjectExtensions
    {
        internal static void ClearValue(this DependencyObject d, DependencyPropertyKey key)
        {
            PropertyChangeCallbackWrapper wrapper = key.Wrapper;
            object value = wrapper.TargetValue;

            // After the clear, the effective value is expected to be the default, so that is the
            // value the callback will accept.
            wrapper.TargetValue = key.DefaultValue;

            try
            {
                d.ClearValue(key.DependencyProperty);
            }
            finally
            {
                // The previous target is restored in finally, even when the clear throws, which
                // locks the property again and keeps nested key-based changes from callbacks
                // intact.
                wrapper.TargetValue = value;
            }
        }
        internal static void SetValue(this DependencyObject d, DependencyPropertyKey key, object newValue)
        {
            PropertyChangeCallbackWrapper wrapper = key.Wrapper;
            object value = wrapper.TargetValue;

            wrapper.TargetValue = newValue;

            try
            {
                d.SetValue(key.DependencyProperty, newValue);
            }
            finally
            {
                wrapper.TargetValue = value;
            }
        }
    }
}
