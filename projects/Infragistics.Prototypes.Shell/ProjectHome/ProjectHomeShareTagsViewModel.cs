namespace Infragistics.Prototypes.Shell.ProjectHome
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;

    /// <summary>
    /// Collects the share tags a user adds and suggests known tags not yet added. Tags longer than
    /// 18 characters are rejected.
    /// </summary>
    public class ProjectHomeShareTagsViewModel : ViewModelBase
    {
        private readonly ObservableCollection<Tag> _added;
        private readonly IEnumerable<string> _publicTags;
        private readonly IEnumerable<string> _privateTags;

        private IEnumerable<string> _allTags;

        private Tag _focusedTag;
        private string _inputText;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectHomeShareTagsViewModel"/> class.
        /// </summary>
        public ProjectHomeShareTagsViewModel(
            IEnumerable<string> publicTags,
            IEnumerable<string> privateTags)
        {
            // Select is deferred, so the source sequences are lowercased again each time Suggested
            // is enumerated.
            _publicTags = publicTags.Select(t => t.ToLowerInvariant());
            // Suggestions come from the private tags until UsePublic is set.
            _allTags = _privateTags = privateTags.Select(t => t.ToLowerInvariant());

            _added = new ObservableCollection<Tag>();
            AddTagCommand = new DelegateCommand<string>(OnAdd);

            AddValidation("InputText", ValidateTag);
        }
        
        /// <summary>
        /// Sets a value indicating whether [use public].
        /// </summary>
        /// <value><c>true</c> if [use public]; otherwise, <c>false</c>.</value>
        public bool UsePublic
        {
            set
            {
                // The property is write-only. Raising Suggested makes bound lists re-read the
                // filtered set.
                _allTags = value ? _publicTags : _privateTags;

                RaisePropertyChanged("Suggested");
            }
        }

        /// <summary>
        /// Gets or sets the input text.
        /// </summary>
        /// <value>The input text.</value>
        public string InputText
        {
            get
            {
                return _inputText;
            }

            set
            {
                SetValue(ref _inputText, value, "InputText");
            }
        }

        /// <summary>
        /// Gets or sets the focused tag.
        /// </summary>
        /// <value>The focused tag.</value>
        public Tag FocusedTag
        {
            get
            {
                return _focusedTag;
            }

            set
            {
                SetValue(ref _focusedTag, value, "FocusedTag");
            }
        }

        /// <summary>
        /// Gets the suggested.
        /// </summary>
        /// <value>The suggested.</value>
        public IEnumerable<string> Suggested
        {
            get
            {
                // Deferred filter that compares case-insensitively against Added, so "Design"
                // hides "design".
                return _allTags.Where(t => !IsAdded(t));
            }
        }

        /// <summary>
        /// Gets the added.
        /// </summary>
        /// <value>The added.</value>
        public ObservableCollection<Tag> Added
        {
            get
            {
                return _added;
            }
        }

        /// <summary>
        /// Gets or sets the add tag command.
        /// </summary>
        /// <value>The add tag command.</value>
        public ICommand AddTagCommand
        {
            get;
            set;
        }

        private void OnAdd(string tag)
        {
            // Null or empty input is ignored. Trimming comes before validation, so surrounding
            // spaces do not count toward the length limit.
            if (!string.IsNullOrEmpty(tag))
            {
                tag = tag.Trim();
                if (ValidateTag(tag) == ValidateResult.Ok())
                {
                    // A duplicate, compared case-insensitively, is highlighted and focused instead
                    // of being added twice.
                    var existing = Get(tag);
                
                    if (existing != null)
                    {
                        existing.DoHighlight();
                        FocusOnTag(existing);
                    }
                    else
                    {
                        var newTag = new Tag(tag);
                        newTag.RemoveCommand = new DelegateCommand(() => OnRemove(newTag));

                        _added.Add(newTag);

                        FocusOnTag(newTag);

                        RaisePropertyChanged("Suggested");
                    }

                    // The input is cleared only when a tag was accepted, so text that is too long
                    // stays for editing.
                    InputText = string.Empty;
                }
            }
        }

        private void FocusOnTag(Tag existing)
        {
            UIElementExtensions.RunOnUi(() =>
            {
                // Setting and then clearing the value pulses the change, so focusing the same tag
                // twice in a row still notifies bindings each time.
                this.FocusedTag = existing;
                this.FocusedTag = null;
            }, true);
        }

        private void OnRemove(Tag tag)
        {
            _added.Remove(tag);

            RaisePropertyChanged("Suggested");
        }

        private bool IsAdded(string tag)
        {
            return Get(tag) != null;
        }

        private Tag Get(string tag)
        {
            return Added.FirstOrDefault(x => string.Compare(x.Text, tag, System.StringComparison.OrdinalIgnoreCase) == 0);
        }

        private ValidateResult ValidateTag()
        {
            return this.ValidateTag(this.InputText);
        }

        private ValidateResult ValidateTag(string text)
        {
            // The limit is 18 characters, so a 19-character tag fails. The first failure also
            // hints that several tags can be added.
            if (text != null && text.Length > 18)
            {
                if (_added.Count == 0)
                {
                    return ValidateResult.Fail("Too long. You can add more than one tag.");
                }
                else
                {
                    return ValidateResult.Fail("Too long.");
                }
            }
            return ValidateResult.Ok();
        }

        /// <summary>
        /// Tag
        /// </summary>
        public class Tag : ViewModelBase
        {
            private bool _highlight;
            private string _text;
        
            /// <summary>
            /// Initializes a new instance of the <see cref="Tag"/> class.
            /// </summary>
            /// <param name="text">The text.</param>
            public Tag(string text)
            {
                // Stored lowercased, so an input of "Design" is kept as "design".
                Text = text.ToLowerInvariant();
            }

            /// <summary>
            /// Gets or sets the text.
            /// </summary>
            /// <value>The text.</value>
            public string Text
            {
                get
                {
                    return _text;
                }

                set
                {
                    SetValue(ref _text, value, "Text");
                }
            }

            /// <summary>
            /// Gets or sets the remove command.
            /// </summary>
            /// <value>The remove command.</value>
            public ICommand RemoveCommand
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether [highlight].
            /// </summary>
            /// <value><c>true</c> if [highlight]; otherwise, <c>false</c>.</value>
            public bool Highlight
            {
                get
                {
                    return _highlight;
                }

                set
                {
                    SetValue(ref _highlight, value, "Highlight");
                }
            }

            /// <summary>
            /// Does the highlight.
            /// </summary>
            public void DoHighlight()
            {
                // Pulses true then false so that each call raises a change, even for a tag that is
                // already highlighted.
                Highlight = true;
                Highlight = false;
            }
        }
    }
}
