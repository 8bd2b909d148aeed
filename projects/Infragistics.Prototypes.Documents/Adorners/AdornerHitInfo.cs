using System.Windows;

namespace Infragistics.Prototypes.Documents.Adorners
{

    /// <summary>
    /// Contains the information about which action has been hit on the adorner.
    /// </summary>
    /// <typeparam name="T">The kind of actions that can hit on the adorner.</typeparam>
    public class AdornerHitInfo<T>
    {
        /// <summary>
        /// The position is kept as reported by the hit element and may be null or empty when
        /// nothing carrying a position was hit.
        /// </summary>
        private readonly string _position;
        /// <summary>
        /// Null when the hit landed on the adorner itself rather than on one of its action
        /// elements.
        /// </summary>
        private readonly DependencyObject _hitObject;
        /// <summary>
        /// Holds default(T) when no element with an action was found, so callers must treat the
        /// default value as "no action".
        /// </summary>
        private readonly T _action;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AdornerHitInfo&lt;T&gt;"/> type.
        /// </summary>
        /// <param name="action">The action that was hit.</param>
        /// <param name="hitObject">The object that was hit in the visual tree, might be null.</param>
        /// <param name="position">The position at which the hit object was.</param>
        public AdornerHitInfo(T action, DependencyObject hitObject, string position)
        {
            this._action = action;
            this._position = position;
            this._hitObject = hitObject;
        }

        /// <summary>
        /// Gets the action that was hit.
        /// </summary>
        public T Action
        {
            get { return this._action; }
        }

        /// <summary>
        /// Gets the position at which the hit was at.
        /// </summary>
        public string Position
        {
            get { return this._position; }
        }

        /// <summary>
        /// Gets the object that was hit in the visual tree.
        /// </summary>
        public DependencyObject HitObject
        {
            get { return this._hitObject; }
        }
    }
}
