/*
 * Describes one level of a hierarchy: fixed metadata plus an observable member collection exposed
 * through OlapElementCollection. A dictionary keyed by member UniqueName is kept in step with that
 * collection by a CollectionChanged handler, so lookups by name don't need a scan. AddMember and
 * TryGetMember lock the same collection, so adds and lookups don't overlap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Olap.Data.Base
{
	public class Level : ILevel, IOlapElement
	{
		private readonly ObservableCollection<IMember> _members = new ObservableCollection<IMember>();
		private Dictionary<string, IMember> _memberNames;

		private bool _isLoaded;

		public Level(string name, string caption, string uniqueName, string description, int depth, IHierarchy parentHierarchy)
		{
			this.Name = name;
			this.Caption = caption;
			this.UniqueName = uniqueName;
			this.Description = description;
			this.Depth = depth;
			this.ParentHierarchy = parentHierarchy;
			this.Members = new OlapElementCollection<IMember>(this._members);

			this._memberNames = new Dictionary<string, IMember>();
			// The index follows Add, Remove and Reset notifications. Dictionary.Add throws on a
			// repeated key, which is why AddMember checks the name before adding.
			this._members.CollectionChanged += (s,e) =>
				{
					switch (e.Action)
					{
						case NotifyCollectionChangedAction.Add:
							foreach (IMember item in e.NewItems)
							{
								this._memberNames.Add(item.UniqueName, item);
							}
							break;
						case NotifyCollectionChangedAction.Remove:
							foreach (IMember item in e.OldItems)
							{
								this._memberNames.Remove(item.UniqueName);
							}
							break;
						case NotifyCollectionChangedAction.Reset:
							this._memberNames.Clear();
							break;
					}
				};
		}

		public string Name
		{
			get; private set;
		}
		public string Caption
		{
			get; private set;
		}
		public string UniqueName
		{
			get; private set;
		}
		public string Description
		{
			get; private set;
		}
		public int Depth
		{
			get; private set;
		}
		public IHierarchy ParentHierarchy
		{
			get; private set;
		}
		public OlapElementCollection<IMember> Members
		{
			get; private set;
		}
		// Added so we can add member in batches.
		//
		public int MembersCount
		{
			get; protected internal set;
		}
		public bool IsLoaded
		{
			// For example, MembersCount 10 with 10 members added reads as loaded without the flag.
			// With MembersCount 0 and no members, it also reads as loaded.
			get { return this._isLoaded || this.MembersCount == this.MembersCollection.Count; }
			protected internal set { this._isLoaded = value; }
		}

		internal ObservableCollection<IMember> MembersCollection
		{
			get { return this._members; }
		}

		internal void AddMember(IMember member)
		{
			// A member may be added whose unique name is already present in
			// the level, so such a member is skipped.
			//
			lock (this.MembersCollection)
			{
				// The check and the add run under one lock, so two callers can't both pass the
				// check for the same name.
				if (this._memberNames.ContainsKey(member.UniqueName))
					return;

				this.MembersCollection.Add(member);
			}
		}

        
        public bool TryGetMember(string memberName, out IMember member)
        {
            lock (this.MembersCollection)
            {
                // Add raises CollectionChanged synchronously inside AddMember's lock, so this
                // lookup never reads the dictionary halfway through an update.
                return this._memberNames.TryGetValue(memberName, out member);
            }
        }
	}
}
