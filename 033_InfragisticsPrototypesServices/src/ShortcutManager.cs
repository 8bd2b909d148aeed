/*
 * Maps keyboard shortcuts to UI actions for a WPF host element and turns them into display text.
 * UIActionManager listens to one UIElement's KeyDown event and looks up each key press, by its
 * current modifiers and key, in a dictionary of registered UIActions; an enabled match runs its
 * delegate. UIActions are created by BindUIAction or BindUnmappedAction and then registered by
 * chained WinShortcut/MacShortcut calls, and only the calls for the running platform take effect.
 * Mapped key registrations go to the dispatch dictionary, while unmapped and word-based ones are
 * kept only so ShortcutActionToString can describe them. ConfigureShortcutHost must run before
 * dispatch or display, and Unbind resets all state so a new host can be configured.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;

#endregion

namespace Infragistics.Prototypes.Services {
  /// <summary>
  /// Event data that hands a UIActionManager to handlers, exposed under the ShortcutManager name.
  /// </summary>
  public class ShortcutInitializedEventArgs : EventArgs {
    public ShortcutInitializedEventArgs(UIActionManager actionManager) {
      ShortcutManager = actionManager;
    }

    public UIActionManager ShortcutManager { get; private set; }
  }

  public class UIActionManager {
    #region Fields

    /// <summary>
    /// Shortcuts that fire on key presses. The custom comparer matches entries by modifiers and key
    /// only, so word text plays no part in lookups here.
    /// </summary>
    private readonly Dictionary<ShortcutKey, UIAction> _shortcuts = new Dictionary<ShortcutKey, UIAction>(new ShortcutKeyEqualityComparer());
    /// <summary>
    /// Display text for each modifier flag. ConfigureShortcutHost fills it per platform and
    /// ShortcutActionToString reads it.
    /// </summary>
    private readonly Dictionary<ModifierKeys, string> _modifierMappings = new Dictionary<ModifierKeys, string>();
    /// <summary>
    /// Shortcuts kept only for display text. OnHostKeyDown never reads this dictionary, and it
    /// holds unmapped actions and every word-based registration.
    /// </summary>
    private readonly Dictionary<ShortcutKey, UIAction> _unmappedShortcuts = new Dictionary<ShortcutKey, UIAction>();
    /// <summary>
    /// The element whose KeyDown is subscribed; a non-null value means the manager is configured.
    /// </summary>
    private UIElement _host;

    #endregion //Fields

    #region Methods

    /// <summary>
    /// Detaches from the host and drops all registrations and modifier text. It does nothing when
    /// no host is set, and afterwards ConfigureShortcutHost may be called again.
    /// </summary>
    public void Unbind() {
      if (_host != null) {
        _host.KeyDown -= OnHostKeyDown;
        _host = null;
        _shortcuts.Clear();
        _modifierMappings.Clear();
        _unmappedShortcuts.Clear();
      }
    }

    /// <summary>
    /// Subscribes to the host's KeyDown and fills the modifier display table. A second call without
    /// Unbind throws, which also keeps the table free of duplicate keys. On Mac the Windows
    /// modifier shows as ⌘; elsewhere it has no display text.
    /// </summary>
    public void ConfigureShortcutHost(UIElement host) {
      if (_host != null) {
        throw new InvalidOperationException("Host already configured");
      }
      _host = host;
      _host.KeyDown += OnHostKeyDown;
      if (EnvironmentHelper.IsMac) {
        _modifierMappings.Add(ModifierKeys.Control, "⌃");
        _modifierMappings.Add(ModifierKeys.Alt, "⌥");
        _modifierMappings.Add(ModifierKeys.Shift, "⇧");
        _modifierMappings.Add(ModifierKeys.Windows, "⌘");
      } else {
        _modifierMappings.Add(ModifierKeys.Control, "Ctrl");
        _modifierMappings.Add(ModifierKeys.Shift, "Shift");
        _modifierMappings.Add(ModifierKeys.Alt, "Alt");
      }
    }

    /// <summary>
    /// Creates an always-enabled action. A key press cannot reach it until a WinShortcut,
    /// MacShortcut or NoShortcut call registers it.
    /// </summary>
    public IUIAction BindUIAction(Action action, ShortcutAction shortcutAction) {
      return BindUIAction(action, shortcutAction, null);
    }

    /// <summary>
    /// A null enabled predicate means the action is always enabled (see IsEnabled).
    /// </summary>
    public IUIAction BindUIAction(Action action, ShortcutAction shortcutAction, Func<bool> enabled) {
      return new UIAction(this, enabled, action, shortcutAction);
    }

    /// <summary>
    /// Creates a display-only action whose predicate always returns false and which has no
    /// delegate, so Invoke never runs anything. Its key registrations go to _unmappedShortcuts.
    /// </summary>
    public IUIAction BindUnmappedAction(ShortcutAction shortcutAction) {
      return new UIAction(this, () => false, null, shortcutAction, false);
    }

    /// <summary>
    /// Builds display text from the modifier names (or Word1 when there are no modifiers), then the
    /// key name (or Word2 when there is no key). Parts are joined by '+' on Windows and by a space
    /// on Mac. For a mapped action on Control|Shift with Key.S this gives Ctrl+Shift+S, and
    /// WinShortcut(Control, word) gives Ctrl+word. NoInput and actions with no registration give an
    /// empty string.
    /// </summary>
    public string ShortcutActionToString(ShortcutAction action) {
      var shortcut = string.Empty;
      var delimeter = EnvironmentHelper.IsMac ? " " : "+";
      if (action != ShortcutAction.NoInput) {
        var modifierKeys = GetModifierKeys(action);
        if (modifierKeys != ModifierKeys.None) {
          // Each flag present in modifierKeys adds its text and unmapped flags are skipped. The
          // table is empty before ConfigureShortcutHost, so no modifier text appears then.
          foreach (var modifier in _modifierMappings) {
            if ((modifier.Key & modifierKeys) == modifier.Key) {
              shortcut += string.IsNullOrEmpty(shortcut) ? modifier.Value : delimeter + modifier.Value;
            }
          }
        } else {
          var word1 = GetWord1(action);
          if (word1 != null && !string.IsNullOrEmpty(word1)) {
            shortcut += word1;
          }
        }
        var key = GetKey(action);
        if (key != Key.None) {
          if (!string.IsNullOrEmpty(shortcut)) {
            shortcut = shortcut + delimeter + key;
          } else {
            shortcut = key.ToString();
          }
        } else {
          // Key.None occurs for word-based registrations, and their second word then takes the
          // key's place.
          var word2 = GetWord2(action);
          if (!string.IsNullOrEmpty(word2)) {
            shortcut = shortcut + delimeter + word2;
          }
        }
      }
      return shortcut;
    }

    /// <summary>
    /// Does a linear scan of _shortcuts and returns the first dispatchable action bound to
    /// shortcutAction, or null. Display-only actions are never found here.
    /// </summary>
    public UIAction GetUiAction(ShortcutAction shortcutAction) {
      var action = _shortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
      if (action.Value != null) {
        return action.Value;
      }
      return null;
    }

    /// <summary>
    /// Reads modifiers from Keyboard.Modifiers at event time, not from the event args. On a match
    /// the event is marked handled even if the action is disabled and nothing runs.
    /// </summary>
    private void OnHostKeyDown(object sender, KeyEventArgs e) {
      var shortcutKey = new ShortcutKey(Keyboard.Modifiers, e.Key);
      UIAction action;
      if (_shortcuts.TryGetValue(shortcutKey, out action)) {
        e.Handled = true;
        action.Invoke();
      }
    }

    /// <summary>
    /// Searches the dispatch dictionary first and then the display-only one, so a mapped
    /// registration wins. Returns None when the action has no registration.
    /// </summary>
    private ModifierKeys GetModifierKeys(ShortcutAction shortcutAction) {
      var action = _shortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
      if (action.Value != null) {
        return action.Key.ModifierKeys;
      }

      var unMappedAction = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
      if (unMappedAction.Value != null) {
        return unMappedAction.Key.ModifierKeys;
      }
      return ModifierKeys.None;
    }

    private Key GetKey(ShortcutAction shortcutAction) {
      var action = _shortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
      if (action.Value != null) {
        return action.Key.Key;
      }
      var unMappedAction = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
      if (unMappedAction.Value != null) {
        return unMappedAction.Key.Key;
      }
      return Key.None;
    }

    /// <summary>
    /// Only word-based registrations carry words, so only _unmappedShortcuts is searched; returns
    /// null when nothing is found.
    /// </summary>
    private string GetWord1(ShortcutAction shortcutAction) {
      var unMappedAction = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
      if (unMappedAction.Value != null) {
        return unMappedAction.Key.Word1;
      }
      return null;
    }

    /// <summary>
    /// Does the same search as GetWord1 but returns the second word.
    /// </summary>
    private string GetWord2(ShortcutAction shortcutAction) {
      var unMappedAction = _unmappedShortcuts.FirstOrDefault(x => x.Value.ShortcutAction == shortcutAction);
      if (unMappedAction.Value != null) {
        return unMappedAction.Key.Word2;
      }
      return null;
    }
    #endregion //Methods

    #region Nested Types

    /// <summary>
    /// Pairs a delegate and its enabled predicate with a ShortcutAction. The shortcut methods
    /// return this so registrations can be chained.
    /// </summary>
    public class UIAction : IUIAction {
      #region Fields

      private readonly UIActionManager _manager;
      private readonly Func<bool> _enabled;
      private readonly Action _action;
      private readonly ShortcutAction _shortcutAction;
      /// <summary>
      /// Picks the dictionary for key-based registrations: true sends them to _shortcuts, false to
      /// _unmappedShortcuts.
      /// </summary>
      private readonly bool _isMapped;

      #endregion //Fields

      #region Constructors

      public UIAction(UIActionManager manager, Func<bool> enabled, Action action, ShortcutAction shortcutAction, bool isMapped = true) {
        _manager = manager;
        _action = action;
        _enabled = enabled;
        _shortcutAction = shortcutAction;
        _isMapped = isMapped;
      }

      #endregion //Constructors

      public ShortcutAction ShortcutAction {
        get { return _shortcutAction; }
      }

      public bool IsEnabled {
        get {
          return _enabled == null || _enabled();
        }
      }

      /// <summary>
      /// Registers the key combination only when running on Windows, so one chain can declare both
      /// platforms. If the combination is already taken, the existing action keeps it and this call
      /// is silently ignored.
      /// </summary>
      public IUIAction WinShortcut(ModifierKeys modifierKeys, Key key) {
        if (EnvironmentHelper.IsWin) {
          var shortcutKey = new ShortcutKey(modifierKeys, key);
          if (_isMapped) {
            if (!_manager._shortcuts.ContainsKey(shortcutKey)) {
              _manager._shortcuts.Add(shortcutKey, this);
            }
          } else {
            if (!_manager._unmappedShortcuts.ContainsKey(shortcutKey)) {
              _manager._unmappedShortcuts.Add(shortcutKey, this);
            }
          }
        }
        return this;
      }

      /// <summary>
      /// Mac counterpart of the key-based WinShortcut, where the first registration of a
      /// combination likewise wins.
      /// </summary>
      public IUIAction MacShortcut(ModifierKeys modifierKeys, Key key) {
        if (EnvironmentHelper.IsMac) {
          var shortcutKey = new ShortcutKey(modifierKeys, key);
          if (_isMapped) {
            if (!_manager._shortcuts.ContainsKey(shortcutKey)) {
              _manager._shortcuts.Add(shortcutKey, this);
            }
          } else {
            if (!_manager._unmappedShortcuts.ContainsKey(shortcutKey)) {
              _manager._unmappedShortcuts.Add(shortcutKey, this);
            }
          }
        }
        return this;
      }

      /// <summary>
      /// Word-based registrations always go to the display-only dictionary whatever _isMapped says,
      /// so they never fire from the keyboard. The word is stored as Word2 and shown after the
      /// modifiers.
      /// </summary>
      public IUIAction WinShortcut(ModifierKeys modifierKeys, string word) {
        if (EnvironmentHelper.IsWin) {

          var shortcutKey = new ShortcutKey(modifierKeys, word);
          if (!_manager._unmappedShortcuts.ContainsKey(shortcutKey)) {
            _manager._unmappedShortcuts.Add(new ShortcutKey(modifierKeys, word), this);
          }
        }
        return this;
      }

      public IUIAction MacShortcut(ModifierKeys modifierKeys, string word) {
        if (EnvironmentHelper.IsMac) {
          var shortcutKey = new ShortcutKey(modifierKeys, word);
          if (!_manager._unmappedShortcuts.ContainsKey(shortcutKey)) {
            _manager._unmappedShortcuts.Add(shortcutKey, this);
          }
        }
        return this;
      }

      /// <summary>
      /// Two-word form with no modifiers or key, shown as word1, then the delimiter, then word2.
      /// </summary>
      public IUIAction WinShortcut(string word1, string word2) {
        if (EnvironmentHelper.IsWin) {
          var shortcutKey = new ShortcutKey(word1, word2);
          if (!_manager._unmappedShortcuts.ContainsKey(shortcutKey)) {
            _manager._unmappedShortcuts.Add(shortcutKey, this);
          }
        }
        return this;
      }

      public IUIAction MacShortcut(string word1, string word2) {
        if (EnvironmentHelper.IsMac) {
          var shortcutKey = new ShortcutKey(word1, word2);
          if (!_manager._unmappedShortcuts.ContainsKey(shortcutKey)) {
            _manager._unmappedShortcuts.Add(shortcutKey, this);
          }
        }
        return this;
      }

      /// <summary>
      /// Registers under an empty key so GetUiAction can still find the action. Empty keys are told
      /// apart by their object hash codes, so each call adds a separate entry.
      /// </summary>
      public IUIAction NoShortcut() {
        var shortcutKey = new ShortcutKey();
        _manager._shortcuts.Add(shortcutKey, this);
        return this;
      }

      /// <summary>
      /// Runs the delegate through RunOnUi, and only when IsEnabled is true.
      /// </summary>
      public void Invoke() {
        if (IsEnabled) {
          _action.RunOnUi();
        }
      }

      /// <summary>
      /// Adapter with an event-handler signature so the action can be wired straight to a click
      /// event.
      /// </summary>
      public void Click(object sender, EventArgs args) {
        Invoke();
      }
    }

    /// <summary>
    /// Identity of a shortcut, built from modifiers with a key, modifiers with a word, or two
    /// words. Only modifiers and key take part in _shortcuts lookups.
    /// </summary>
    private class ShortcutKey {
      private readonly ModifierKeys _modifierKeys;
      private readonly Key _key;
      private readonly string _word1;
      private readonly string _word2;

      public ShortcutKey(ModifierKeys modifierKey, Key key) {
        _modifierKeys = modifierKey;
        _key = key;
        _word1 = string.Empty;
        _word2 = string.Empty;
      }

      public ShortcutKey(ModifierKeys modifierKey, string word) {
        _word1 = string.Empty;
        _key = Key.None;
        _modifierKeys = modifierKey;
        _word2 = word;
      }

      public ShortcutKey(string word1, string word2) {
        _modifierKeys = ModifierKeys.None;
        _key = Key.None;
        _word1 = word1;
        _word2 = word2;
      }

      /// <summary>
      /// Leaves modifiers and key at None and both words null, unlike the other constructors, which
      /// use empty strings.
      /// </summary>
      public ShortcutKey() { }

      public ModifierKeys ModifierKeys {
        get { return _modifierKeys; }
      }

      public Key Key {
        get { return _key; }
      }

      public string Word1 {
        get { return _word1; }
      }

      public string Word2 {
        get { return _word2; }
      }
    }

    private class ShortcutKeyEqualityComparer : IEqualityComparer<ShortcutKey> {
      #region IEqualityComparer<ShortcutKey> Members

      public bool Equals(ShortcutKey x, ShortcutKey y) {
        // When neither key has a modifier or a key, equality falls back to default object hash
        // codes, so separately created empty keys normally stay distinct.
        if (x.Key == Key.None && x.ModifierKeys == ModifierKeys.None && y.Key == Key.None && y.ModifierKeys == ModifierKeys.None) {
          return x.GetHashCode() == y.GetHashCode();
        }
        return x.Key == y.Key && x.ModifierKeys == y.ModifierKeys;
      }

      /// <summary>
      /// Packs modifiers above the low eight bits. For example, Control (2) with Key.S (62) gives
      /// (2 &lt;&lt; 8) + 62 = 574. Empty keys all return the comparer's own hash, and Equals then
      /// separates them.
      /// </summary>
      public int GetHashCode(ShortcutKey obj) {
        if (obj.ModifierKeys == ModifierKeys.None && obj.Key == Key.None) {
          return GetHashCode();
        }
        return ((int)obj.ModifierKeys << 8) + (int)obj.Key;
      }

      #endregion
    }
    #endregion //Nested Types
  }
}
