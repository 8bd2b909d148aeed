/*
 * Maps keyboard shortcuts to UI actions for a single host element, and also renders shortcuts as
 * display text for the running platform. ConfigureShortcutHost must be called once before any key
 * handling: it hooks KeyDown and fills the modifier display names. Unbind unhooks the host and
 * clears all registrations, which allows the manager to be configured again. Actions come from
 * BindUIAction or BindUnmappedAction and register their keys through chained
 * WinShortcut/MacShortcut calls, and only the call for the current OS takes effect. Keys in
 * _shortcuts fire actions on KeyDown, while keys in _unmappedShortcuts are used only to build
 * shortcut text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services
{
	public class ShortcutInitializedEventArgs : EventArgs
	{
		
		public ShortcutInitializedEventArgs(UIActionManager actionManager)
		{
			ShortcutManager = actionManager;
		}
		public UIActionManager ShortcutManager { get; private set; }
	}

	public class UIActionManager
	{
		/// <summary>
		/// Defaults to true. OnHostKeyDown reads it from the host element, so setting it to false
		/// on the host turns off every shortcut.
		/// </summary>
		public readonly static DependencyProperty AreShortcutsEnabledProperty = DependencyProperty.RegisterAttached("AreShortcutsEnabled", typeof (bool), typeof (UIActionManager), new PropertyMetadata(true));

		/// <summary>
		/// Compares keys by modifier and key through the comparer below, so each combination leads
		/// to at most one action. The first action registered for a combination keeps it.
		/// </summary>
		private readonly Dictionary<ShortcutKey, UIAction> _shortcuts = new Dictionary<ShortcutKey, UIAction>(new ShortcutKeyEqualityComparer());

		private readonly Dictionary<ModifierKeys, string> _modifierMappings = new Dictionary<ModifierKeys, string>();

		/// <summary>
		/// Uses the default comparer, and ShortcutKey does not override Equals, so entries here
		/// match by object reference.
		/// </summary>
		private readonly Dictionary<ShortcutKey, UIAction> _unmappedShortcuts = new Dictionary<ShortcutKey, UIAction>();


		private UIElement _host;

		public System.Func<bool> IsKeyboardDisabled { get; set; }


		/// <summary>
		/// Does nothing when no host is set. Clearing _modifierMappings lets a later
		/// ConfigureShortcutHost call Add the same modifiers again without a duplicate-key
		/// exception.
		/// </summary>
		public void Unbind()
		{
			if(_host != null)
			{
				_host.KeyDown -= OnHostKeyDown;
				_host = null;
				_shortcuts.Clear();
				_modifierMappings.Clear();
				_unmappedShortcuts.Clear();
			}
		}


		public static bool GetAreShortcutsEnabled(DependencyObject obj)
		{
			return (bool) obj.GetValue(AreShortcutsEnabledProperty);
		}

		public static void SetAreShortcutsEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(AreShortcutsEnabledProperty, value);
		}



		/// <summary>
		/// Throws if a host is already set, so a second host cannot be hooked without calling
		/// Unbind first.
		/// </summary>
		public void ConfigureShortcutHost(UIElement host)
		{
			if (_host != null)
				throw new InvalidOperationException("Host already configured");

			_host = host;
			_host.KeyDown += OnHostKeyDown;

			if(EnvironmentHelper.IsMac)
			{
				_modifierMappings.Add(ModifierKeys.Control, "⌃");
				_modifierMappings.Add(ModifierKeys.Alt, "⌥");
				_modifierMappings.Add(ModifierKeys.Shift, "⇧");
				_modifierMappings.Add(ModifierKeys.Apple, "⌘");
			}
			else
			{
				_modifierMappings.Add(ModifierKeys.Control, "Ctrl");
				_modifierMappings.Add(ModifierKeys.Shift, "Shift");
				_modifierMappings.Add(ModifierKeys.Alt, "Alt");
			}
		}

		public IUIAction BindUIAction(Action action, ShortcutAction shortcutAction)
		{
			return BindUIAction(action, shortcutAction, null);
		}

		public IUIAction BindUIAction(Action action, ShortcutAction shortcutAction, Func<bool> enabled)
		{
			return new UIAction(this, enabled, action, shortcutAction);
		}

		public IUIAction BindUnmappedAction(ShortcutAction shortcutAction)
		{
			// An unmapped action has no delegate and is never enabled. Its shortcuts go to
			// _unmappedShortcuts, so it only supplies display text.
			return new UIAction(this, () => false, null, shortcutAction, false);
		}

		public string ShortcutActionToString(string shortcutAction)
		{
			var actionString = string.Empty;
			// IsDefined matches the exact enum name, and Parse then converts it. An unknown name
			// gives an empty string.
			if (Enum.IsDefined(typeof (ShortcutAction), shortcutAction))
			{
				actionString = ShortcutActionToString((ShortcutAction) Enum.Parse(typeof (ShortcutAction), shortcutAction, true));
			}
			return actionString;
		}

		/// <summary>
		/// Builds the text as modifiers, or Word1 when there are no modifiers, followed by the key
		/// name, or Word2 when there is no key. Parts are joined with "+" or, on Mac, a space. For
		/// example, Control with Key.S gives "Ctrl+S" on Windows, and Apple with S gives "⌘ S" on
		/// Mac.
		/// </summary>
		public string ShortcutActionToString(ShortcutAction action)
		{
			var actionString = string.Empty;
			string inputPadding = EnvironmentHelper.IsMac ? " " : "+";
			if (action != ShortcutAction.None)
			{
				var modifierKeys = GetModifierKeys(action);
				if (modifierKeys != ModifierKeys.None)
				{
					foreach (var kvp in _modifierMappings)
					{
						// Each known modifier whose bits are all set in the shortcut's modifiers
						// is added to the text.
						if ((kvp.Key & modifierKeys) == kvp.Key)
						{
							actionString += string.IsNullOrEmpty(actionString) ? kvp.Value : inputPadding + kvp.Value;
						}
					}
				}
				else
				{
					// Word1 is only used when the shortcut has no modifiers, for a key written as
					// two words.
					var word1 = GetWord1(action);
					if (word1 != null && !string.IsNullOrEmpty(word1))
					{
						actionString += word1;
					}
				}

				var key = GetKey(action);
				if (key != Key.None)
				{
					if (!string.IsNullOrEmpty(actionString))
					{
						actionString = actionString + inputPadding + key;
					}
					else
					{
						actionString = key.ToString();
					}
				}

				else
				{
					var word2 = GetWord2(action);
					if (!string.IsNullOrEmpty(word2))
					{
						actionString = actionString + inputPadding + word2;
					}
				}
			}
			return actionString;
		}

		public UIAction GetUiAction(ShortcutAction shortcutAction)
		{
			// Searches only mapped shortcuts. When nothing matches, FirstOrDefault returns a
			// default pair whose Value is null, so the method returns null.
			var actionItem = _shortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
			if (actionItem.Value != null)
			{
				return actionItem.Value;
			}
			return null;
		}

		private void OnHostKeyDown(object sender, KeyEventArgs e)
		{
			// Key handling is skipped when the host turns shortcuts off or when the
			// IsKeyboardDisabled callback returns true.
			if (GetAreShortcutsEnabled(_host) == false ||
				IsKeyboardDisabled != null && IsKeyboardDisabled())
				return;

			// The modifiers are read from Keyboard.Modifiers when the event fires, not from the
			// event args.
			var key = new ShortcutKey(Keyboard.Modifiers, e.Key);

			UIAction action;
			if (_shortcuts.TryGetValue(key, out action))
			{
				// The key is marked handled whenever the combination is registered, even if Invoke
				// then does nothing because the action is disabled.
				e.Handled = true;
				action.Invoke();
			}
		}

		/// <summary>
		/// Checks mapped shortcuts first, then unmapped ones. GetKey below follows the same order.
		/// </summary>
		private ModifierKeys GetModifierKeys(ShortcutAction shortcutAction)
		{
			var actionItem = _shortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
			if (actionItem.Value != null)
			{
				return actionItem.Key.ModifierKeys;
			}

			var unmappedActionItem = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
			if (unmappedActionItem.Value != null)
			{
				return unmappedActionItem.Key.ModifierKeys;
			}
			return ModifierKeys.None;
		}

		private Key GetKey(ShortcutAction shortcutAction)
		{
			var actionItem = _shortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
			if (actionItem.Value != null)
			{
				return actionItem.Key.Key;
			}

			var unmappedActionItem = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
			if (unmappedActionItem.Value != null)
			{
				return unmappedActionItem.Key.Key;
			}
			return Key.None;
		}

		private string GetWord1(ShortcutAction shortcutAction)
		{
			var unmappedActionItem = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
			if (unmappedActionItem.Value != null)
			{
				return unmappedActionItem.Key.Word1;
			}
			return null;
		}

		private string GetWord2(ShortcutAction shortcutAction)
		{
			var unmappedActionItem = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
			if (unmappedActionItem.Value != null)
			{
				return unmappedActionItem.Key.Word2;
			}
			return null;
		}

		/// <summary>
		/// Two empty keys, with no key and no modifiers, count as equal only when their object hash
		/// codes match, so each NoShortcut entry stays separate. All empty keys share the
		/// comparer's own hash, so they fall into one bucket, and Equals tells them apart.
		/// </summary>
		private class ShortcutKeyEqualityComparer : IEqualityComparer<ShortcutKey>
		{
			public bool Equals(ShortcutKey x, ShortcutKey y)
			{
				if (x.Key == Key.None && x.ModifierKeys == ModifierKeys.None
					&& y.Key == Key.None && y.ModifierKeys == ModifierKeys.None)
					return x.GetHashCode() == y.GetHashCode();

				return x.Key == y.Key && x.ModifierKeys == y.ModifierKeys;
			}

			public int GetHashCode(ShortcutKey obj)
			{
				if (obj.ModifierKeys == ModifierKeys.None && obj.Key == Key.None)
					return GetHashCode();

				unchecked
				{
					// Shifts the modifier bits above the key value before adding the key.
					// Unchecked lets the sum wrap around instead of throwing on overflow.
					return ((((int)obj.ModifierKeys) << 8) + ((int)obj.Key));
				}
			}
		}

		/// <summary>
		/// Returned by the bind methods. Its shortcut methods return the same instance so
		/// registrations can be chained.
		/// </summary>
		public class UIAction : IUIAction
		{
			private readonly UIActionManager _manager;
			private readonly Func<bool> _enabled;
			private readonly Action _action;
			private readonly ShortcutAction _shortcutAction;
			private readonly bool _isMapped;

			public UIAction(UIActionManager manager, Func<bool> enabled, Action action, ShortcutAction shortcutAction, bool isMapped = true)
			{
				_manager = manager;
				_action = action;
				_enabled = enabled;
				_shortcutAction = shortcutAction;
				_isMapped = isMapped;
			}

			public ShortcutAction ShortcutAction
			{
				get{return _shortcutAction;}
			}

			/// <summary>
			/// A null predicate means the action is always enabled.
			/// </summary>
			public bool IsEnabled { get { return _enabled == null || _enabled(); } }

			/// <summary>
			/// Only takes effect on Windows. An action bound as unmapped stores its key in the
			/// unmapped table, where it is never triggered.
			/// </summary>
			public IUIAction WinShortcut(ModifierKeys modifierKeys, Key key)
			{
				if (EnvironmentHelper.IsWin)
				{
					var shortcut = new ShortcutKey(modifierKeys, key);
					if (_isMapped)
					{
						if (!_manager._shortcuts.ContainsKey(shortcut))
							_manager._shortcuts.Add(shortcut, this);
					}
					else if (!_manager._unmappedShortcuts.ContainsKey(shortcut))
						_manager._unmappedShortcuts.Add(shortcut, this);
				}
				return this;
			}

			public IUIAction MacShortcut(ModifierKeys modifierKeys, Key key)
			{
				if (EnvironmentHelper.IsMac)
				{
					var shortcut = new ShortcutKey(modifierKeys, key);
					if (_isMapped)
					{
						if (!_manager._shortcuts.ContainsKey(shortcut))
							_manager._shortcuts.Add(shortcut, this);
					}
					else if (!_manager._unmappedShortcuts.ContainsKey(shortcut))
						_manager._unmappedShortcuts.Add(shortcut, this);
				}
				return this;
			}

			/// <summary>
			/// Word-based shortcuts always go to the unmapped table, even for mapped actions, so
			/// they show in text but never fire.
			/// </summary>
			public IUIAction WinShortcut(ModifierKeys modifierKeys, string word)
			{
				if (EnvironmentHelper.IsWin)
				{
					var key = new ShortcutKey(modifierKeys, word);
					if (!_manager._unmappedShortcuts.ContainsKey(key))
						_manager._unmappedShortcuts.Add(new ShortcutKey(modifierKeys, word), this);
				}
				return this;
			}

			public IUIAction MacShortcut(ModifierKeys modifierKeys, string word)
			{
				if (EnvironmentHelper.IsMac)
				{
					var key = new ShortcutKey(modifierKeys, word);
					if (!_manager._unmappedShortcuts.ContainsKey(key))
						_manager._unmappedShortcuts.Add(key, this);
				}
				return this;
			}

			public IUIAction WinShortcut(string word1, string word2)
			{
				if (EnvironmentHelper.IsWin)
				{
					var key = new ShortcutKey(word1, word2);
					if (!_manager._unmappedShortcuts.ContainsKey(key))
						_manager._unmappedShortcuts.Add(key, this);
				}
				return this;
			}

			public IUIAction MacShortcut(string word1, string word2)
			{
				if (EnvironmentHelper.IsMac)
				{
					var key = new ShortcutKey(word1, word2);
					if (!_manager._unmappedShortcuts.ContainsKey(key))
						_manager._unmappedShortcuts.Add(key, this);
				}
				return this;
			}

			/// <summary>
			/// Registers an empty key so that GetUiAction can find the action even though it has no
			/// shortcut.
			/// </summary>
			public IUIAction NoShortcut()
			{
				var key = new ShortcutKey();
				_manager._shortcuts.Add(key, this);
				return this;
			}

			public void Invoke()
			{
				// Does nothing when the action is disabled.
				if (IsEnabled)
					_action.RunOnUi(false);
			}

			/// <summary>
			/// Has the shape of an event handler, so it can be attached directly to click events.
			/// </summary>
			public void Click(object sender, EventArgs args)
			{
				Invoke();
			}
		}

		/// <summary>
		/// Describes a shortcut in one of three ways: modifiers with a key, modifiers with a word,
		/// or two words. The parameterless form leaves the words null.
		/// </summary>
		private class ShortcutKey
		{
			private readonly ModifierKeys _modifierKeys;
			private readonly Key _key;
			private readonly string _word1;
			private readonly string _word2;

			public ShortcutKey(ModifierKeys modifierKey, Key key)
			{
				_modifierKeys = modifierKey;
				_key = key;
				_word1 = string.Empty;
				_word2 = string.Empty;
			}

			/// <summary>
			/// The word goes into Word2 so that ShortcutActionToString prints it after the
			/// modifiers.
			/// </summary>
			public ShortcutKey(ModifierKeys modifierKey, string word)
			{
				_word1 = string.Empty;
				_key = Key.None;
				_modifierKeys = modifierKey;
				_word2 = word;
			}
			
			public ShortcutKey(string word1, string word2)
			{
				_modifierKeys = ModifierKeys.None;
				_key = Key.None;
				_word1 = word1;
				_word2 = word2;
			}

			public ShortcutKey()
			{

			}

			public ModifierKeys ModifierKeys
			{
				get
				{
					return _modifierKeys;
				}
			}

			public Key Key
			{
				get
				{
					return _key;
				}
			}

			public string Word1
			{
				get
				{
					return _word1;
				}
			}

			public string Word2
			{
				get
				{
					return _word2;
				}
			}
		}
	}
}
