/*
 * Keeps a per-ref in-memory cache of data objects, writes each change through to a Sterling
 * database in isolated storage, and sends loads, saves, deletes and imports to the server through
 * request objects or a StorageQueue. Every write path calls Update first, so the RAM record and
 * its disk entry change before the server answers. GetCached hands out working copies tied to a
 * record by weak reference, while the record's Persistent copy stays inside the cache. PreCache
 * walks dotted property paths from root refs, fetching uncached refs in batches of 20 and moving
 * one path segment deeper after each level arrives. InitDb must run before any disk access, since
 * the database fields are static and shared by all instances.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Reflection;
using System.Windows.Data;
using CALTADEX.GUI;
using CALTADEX.Communication;
using Serializer = CALTADEX.JSON.Serializer;
using System.IO;
using System.IO.IsolatedStorage;
using Wintellect.Sterling.Exceptions;
using CALTADEX.Data;
using Wintellect.Sterling;
using Wintellect.Sterling.Database;
using Wintellect.Sterling.IsolatedStorage;

namespace CALTADEX.Storage
{
	/// <summary>
	/// Implements IDataObjectsCache; the static Current instance serves as the shared cache,
	/// although the database fields below are shared by every instance.
	/// </summary>
	public class StorageCache : IDataObjectsCache
	{
        /// <summary>
        /// Copied into every outgoing request built here.
        /// </summary>
        public Guid APIKey;
        /// <summary>
        /// Prefixes every disk key, so entries of different clients in the one shared database
        /// never collide.
        /// </summary>
        public Guid ClientId;

		/// <summary>
		/// Guarded by lock(Cache) in IsCached, GetCached and Update; UpdateOnlyRAMCache relies on
		/// its callers already holding that lock.
		/// </summary>
		private Dictionary<DataRef, CacheRecord> Cache = new Dictionary<DataRef, CacheRecord>();
        /// <summary>
        /// Largest number of refs LoadRefs puts into one LoadObjectsRequest.
        /// </summary>
        private const int LoadingQuant = 20;
        private static SterlingEngine Engine = null;
        private static ISterlingDatabaseInstance LocalDB = null;
        private static ISterlingDriver LocalDriver = null;
        /// <summary>
        /// Per instance: once set, LoadFromDisk and SaveToDisk do nothing for this instance, even
        /// after TryFixDB rebuilds the static database.
        /// </summary>
        bool IsolatedStorageFaulted = false;
        TimerEx FlushTimer = null;

        public void Load(DataRef Ref, Action<DataObj, Exception> OnComplete)
        {
            // Response.Objects[0] below assumes the server answers with exactly one object for the
            // single ref sent.
            LoadObjectsRequest Request = new LoadObjectsRequest() { APIKey = APIKey };
            Request.Refs.Add(Ref);

            Request.Send((LoadObjectsResponse Response, Exception Exception) =>
            {
                if (Response != null)
                {
                    // Caches under the ref the caller passed, not one taken from the returned
                    // object.
                    Update(Ref, Response.Objects[0]);
                    OnComplete(Response.Objects[0], null);
                }
                else
                    OnComplete(null, Exception);
            });
        }
        public void Save(DataObj Obj, Action<Exception> OnComplete)
        {
            Save(Obj, OnComplete, null);
        }
        /// <summary>
        /// ExPanel is cast to UIElement, so any other non-null type throws InvalidCastException
        /// before anything is sent.
        /// </summary>
        public void Save(DataObj Obj, Action<Exception> OnComplete, object ExPanel)
        {
            SaveObjectsRequest Request = new SaveObjectsRequest()
            {
                APIKey = APIKey,
                ExceptionsPanel = (UIElement)ExPanel
            };
            Request.Objects.Add(Obj);
            // The cache and disk take the local edit before the server answers, so readers see it
            // at once.
            Update(Obj.GetRef(), Obj);

            Request.Send((SaveObjectsResponse Response, Exception Exception) => 
            {
                if (Exception != null)
                    OnComplete(Exception);
                else
                {
                    // The server's AutoNumber is copied onto the caller's object on the dispatcher
                    // and the cache is refreshed; OnComplete below runs without waiting for that,
                    // so it can fire before AutoNumber is set.
                    if (Obj is Document)
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            ((Document)Obj).AutoNumber = ((Document)Response.Objects[0]).AutoNumber;
                            Update(Obj.GetRef(), Obj);
                        });

                    OnComplete(Exception);
                }
            });
        }
        public void Save(List<DataObj> Objs, Action<Exception> OnComplete, object ExPanel)
        {
            SaveObjectsRequest Request = new SaveObjectsRequest()
            {
                APIKey = APIKey,
                ExceptionsPanel = (UIElement)ExPanel
            };
            Request.Objects.AddRange(Objs);

            foreach (DataObj Obj in Objs)
                Update(Obj.GetRef(), Obj);

            // Both branches hand OnComplete the send exception, which is null when the send
            // succeeds.
            Request.Send((SaveObjectsResponse Response, Exception Exception) =>
            {
                if (Response == null)
                {
                    OnComplete(Exception);
                }
                else
                    OnComplete(Exception);
            });
        }
        public void Save(DataObj Obj, StorageQueue Queue, Action OnComplete)
        {
            SaveObjectsRequest Request = new SaveObjectsRequest()
            {
                APIKey = APIKey
            };
            // The queue receives a separate instance filled by CopyFrom, not Obj itself, while the
            // cache is still updated from Obj.
            DataObj ObjToSend = Obj.NewObj();
            ObjToSend.CopyFrom(Obj);

            Request.Objects.Add(ObjToSend);
            Update(Obj.GetRef(), Obj);

            // The queue callback carries no exception; the response is cast to SaveObjectsResponse
            // when Obj is a Document.
            Queue.Send(Request, (CommunicationResponse Response) =>
            {
                if (Obj is Document)
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        ((Document)Obj).AutoNumber = ((Document)((SaveObjectsResponse)Response).Objects[0]).AutoNumber;
                        Update(Obj.GetRef(), Obj);
                    });

                OnComplete();
            });
        }
        public void Delete(DataRef Ref, Action<Exception> OnComplete)
        {
            DeleteObjectRequest Request = new DeleteObjectRequest() { APIKey = APIKey, Ref = Ref };
            // Update with null clears the RAM copy and writes an entry with no value to disk,
            // which LoadFromDisk reads as absent, so IsCached returns false for this ref
            // afterwards.
            Update(Ref, null);

            Request.Send((DeleteObjectResponse Response, Exception Exception) => 
            {
                OnComplete(Exception);
            });
        }
        public void Delete(DataRef Ref, Action<Exception> OnComplete, object ExPanel)
        {
            DeleteObjectRequest Request = new DeleteObjectRequest() { APIKey = APIKey, Ref = Ref, ExceptionsPanel = (UIElement)ExPanel };
            Update(Ref, null);

            Request.Send((DeleteObjectResponse Response, Exception Exception) =>
            {
                OnComplete(Exception);
            });
        }
        public void Delete(DataRef Ref, StorageQueue Queue, Action OnComplete)
        {
            DeleteObjectRequest Request = new DeleteObjectRequest() { APIKey = APIKey };
            // The queued request keeps its own copy of the ref.
            Request.Ref = Ref.NewRef();
            Request.Ref.CopyFrom(Ref);
            Update(Ref, null);

            Queue.Send(Request, (CommunicationResponse Response) =>
            {
                OnComplete();
            });
        }
        public void Import(List<DataObj> Objs, Action<List<DataRef>, Exception> OnComplete)
        {
            ImportObjectsRequest Request = new ImportObjectsRequest() { APIKey = APIKey };
            Request.Objects.AddRange(Objs);

            Request.Send((ImportObjectsResponse Response, Exception Exception) => 
            {
                if (Response == null)
                    OnComplete(null, Exception);
                else
                {
                    // Clears any cached copy of each imported ref so its next use reloads it from
                    // the server.
                    foreach (DataRef Ref in Response.Refs)
                        Update(Ref, null);

                    OnComplete(Response.Refs, null);
                }
            });
        }

        /// <summary>
        /// Idempotent: later calls return at once. If it is never called, LocalDB is null, the
        /// first disk access throws, and the general catch in LoadFromDisk or SaveToDisk turns disk
        /// caching off for that instance.
        /// </summary>
        public static void InitDb()
        {
            if (Engine != null)
                return;

            Engine = new SterlingEngine();
            Engine.Activate();
            LocalDriver = new IsolatedStorageDriver();

            LocalDB = Engine.SterlingDatabase.RegisterDatabase<CommonDB>(LocalDriver);
        }
        /// <summary>
        /// While the timer reports enabled, further calls add nothing, so a burst of saves shares
        /// one pending flush of the database.
        /// </summary>
        void TryFlush()
        {
            if (FlushTimer != null)
            {
                if (FlushTimer.IsEnabled)
                    return;
            }

            // The timer is created and started on the dispatcher thread, because SaveToDisk can
            // run from request callbacks.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (FlushTimer == null)
                    FlushTimer = new TimerEx(10000, () =>
                    {
                        LocalDB.Flush();
                    });
                FlushTimer.Start();
            });
        }
        /// <summary>
        /// Purges the whole local database and registers it again; any exception is swallowed, and
        /// IsolatedStorageFaulted stays set in the callers.
        /// </summary>
        void TryFixDB()
        {
            try
            {
                LocalDB.Purge();
                LocalDB = Engine.SterlingDatabase.RegisterDatabase<CommonDB>(LocalDriver);
            }
            catch (Exception) { }
        }
        DataObj LoadFromDisk(DataRef Ref)
        {
            if (IsolatedStorageFaulted)
                return null;
            try
            {
                // Key form is ClientId, type name and Guid joined by underscores; a ref that is
                // not a GuidDataRef throws here and lands in the general catch.
                string Id = ClientId.ToString() + "_" + Ref.GetObjTypeName() + "_" + ((GuidDataRef)Ref).Id.ToString();
                LocalDBEntity DBObject = LocalDB.Load<LocalDBEntity>(Id);

                if (DBObject == null)
                    return null;

                // An entry with a null Value is what Delete and Import leave behind, so it is read
                // as "not cached".
                if (DBObject.Value == null)
                    return null;

                return (DataObj)Serializer.Deserialize(DBObject.Value);
            }
            catch (IsolatedStorageException)
            {
                IsolatedStorageFaulted = true;
                TryFixDB();
                return null;
            }
            catch (Exception)
            {
                IsolatedStorageFaulted = true;
                TryFixDB();
                return null;
            }
        }
        void SaveToDisk(DataRef Ref, DataObj Obj)
        {
            if (IsolatedStorageFaulted)
                return;
            try
            {
                string Id = ClientId.ToString() + "_" + Ref.GetObjTypeName() + "_" + ((GuidDataRef)Ref).Id.ToString();
                byte[] Blob = null;
                // A null Obj is stored as an entry without bytes rather than removed, so its key
                // keeps existing.
                if (Obj != null)
                {
                    Blob = Serializer.SerializeToBytes(Obj, true);
                }

                LocalDBEntity DBObject = new LocalDBEntity()
                {
                    Key = Id,
                    Value = Blob
                };

                LocalDB.Save(DBObject);
                // Saves go into Sterling at once; writing them out is left to the deferred flush.
                TryFlush();

            }
            catch (IsolatedStorageException)
            {
                IsolatedStorageFaulted = true;
                TryFixDB();
            }
            catch (Exception)
            {
                
                IsolatedStorageFaulted = true;
                TryFixDB();
            }
        }

        /// <summary>
        /// True only when a Persistent copy exists whose version fits the ref; a miss leaves an
        /// empty record behind, so disk is read at most once per ref per instance until Update
        /// fills it.
        /// </summary>
        public bool IsCached(DataRef Ref)
        {
            // New refs have nothing on the server, so they always count as cached.
            if(Ref.IsNew)
                    return true;

            lock (Cache)
            {
                CacheRecord Rec = null;
                if (!Cache.TryGetValue(Ref, out Rec))
                {
                    Rec = new CacheRecord();
                    Rec.Persistent = LoadFromDisk(Ref);
                    Cache.Add(Ref, Rec);
                }

                if (Rec.Persistent == null)
                    return false;

                // An empty Version on the ref accepts any cached version. Example: ref Version G1
                // and cached G2 clears Persistent and returns false, so PreCacheRef queues the ref
                // for loading.
                if (Ref.Version == Guid.Empty || Rec.Persistent.Version == Ref.Version)
                {
                    // Tasks inside a cached delivery order are entered into RAM only, so task refs
                    // report cached without their own disk entries; Persistent must then be a
                    // DeliveryOrderEx or the cast throws.
                    if (Ref is DeliveryOrderExRef)
                    {
                        foreach (DeliveryTask task in ((DeliveryOrderEx)Rec.Persistent).PrimaryTasks)
                        {
                            UpdateOnlyRAMCache(task.Ref, task);

                            foreach (DeliveryTask subTask in task.Tasks)
                                UpdateOnlyRAMCache(subTask.Ref, subTask);
                        }
                    }
                    return true; 
                }

                Rec.Persistent = null;
                return false;
            }
        }
        /// <summary>
        /// Never returns null: a missing or stale entry yields a fresh Ref.NewObj(); otherwise
        /// callers get a copy, never Persistent itself.
        /// </summary>
        public DataObj GetCached(DataRef Ref)
        {
            DataObj Result = null;
            lock (Cache)
            {
                CacheRecord Rec = null;
                if (!Cache.TryGetValue(Ref, out Rec))
                {
                    Rec = new CacheRecord();
                    Rec.Persistent = LoadFromDisk(Ref);
                    Cache.Add(Ref, Rec);
                }

                if (Rec.Persistent == null)
                {
                    return Ref.NewObj();
                }

                // Same version rule as IsCached: a mismatch is dropped only when the ref names a
                // specific version.
                if (Rec.Persistent.Version != Ref.Version && Ref.Version != Guid.Empty)
                {
                    Rec.Persistent = null;
                    return Ref.NewObj();
                }


                Result = null;
                // The copy handed out is held weakly, so every caller shares one working copy
                // while anyone still references it; after collection the next call builds a new
                // copy from Persistent.
                if (Rec.Temporary == null)
                {
                    Result = Rec.Persistent.NewObj();
                    Result.CopyFrom(Rec.Persistent);
                    Rec.Temporary = new WeakReference(Result);
                }
                else
                {
                    if (Rec.Temporary.IsAlive)
                        Result = (DataObj)Rec.Temporary.Target;

                    if (Result == null)
                    {
                        Result = Rec.Persistent.NewObj();
                        Result.CopyFrom(Rec.Persistent);
                        Rec.Temporary = new WeakReference(Result);
                    }
                }
                return Result;
            }
        }

        /// <summary>
        /// Same as Update except nothing is written to disk; it takes no lock itself, so it must be
        /// called while Cache is already locked.
        /// </summary>
        private void UpdateOnlyRAMCache(DataRef Ref, DataObj Obj)
        {
            CacheRecord Rec = null;
            if (!Cache.TryGetValue(Ref, out Rec))
            {
                Rec = new CacheRecord();
                Cache.Add(Ref, Rec);
            }

            if (Obj == null)
                Rec.Persistent = null;
            else
            {
                if (Rec.Persistent == null)
                    Rec.Persistent = Obj.NewObj();
                Rec.Persistent.CopyFrom(Obj);
            }

            // Dropping the weak copy makes the next GetCached build a fresh copy holding the new
            // data.
            Rec.Temporary = null;
        }

        private void Update(DataRef Ref, DataObj Obj)
        {
            lock (Cache)
            {
                CacheRecord Rec = null;
                if (!Cache.TryGetValue(Ref, out Rec))
                {
                    Rec = new CacheRecord();
                    Cache.Add(Ref, Rec);
                }

                if (Obj == null)
                    Rec.Persistent = null;
                else
                {
                    if (Rec.Persistent == null)
                        Rec.Persistent = Obj.NewObj();
                    Rec.Persistent.CopyFrom(Obj);
                }

                Rec.Temporary = null;

                // Runs inside the lock, so disk writes for all refs happen one after another.
                SaveToDisk(Ref, Obj);

                // After a delivery order changes, its primary tasks and their sub-tasks are
                // refreshed in RAM so their own refs see the new data.
                if (Ref is DeliveryOrderExRef && Rec.Persistent != null)
                {
                    foreach (DeliveryTask task in ((DeliveryOrderEx)Rec.Persistent).PrimaryTasks)
                    {
                        UpdateOnlyRAMCache(task.Ref, task);

                        foreach (DeliveryTask subTask in task.Tasks)
                            UpdateOnlyRAMCache(subTask.Ref, subTask);
                    }
                }
            }
        }

        /// <summary>
        /// Handles an object embedded in a list rather than referenced; it follows Path's
        /// sub-segments starting from that object's ref.
        /// </summary>
        void PreCacheObj(List<DataRef> RefsToLoad, Dictionary<DataRef, Dictionary<string, PathItem>> RefPaths, DataObj Obj, PathItem Path, UIElement ExceptionsPanel)
        {
            if (Obj == null)
                return;

            if (Path.Subs.Count == 0)
                return;

            DataRef CurrentRef = Obj.GetRef();
            // The object is attached to its ref as Data before the ref's properties are read by
            // reflection below.
            CurrentRef.Data = Obj;

            foreach (PathItem SubPath in Path.Subs)
            {
                // Each path segment is looked up as a public property on the ref's runtime type;
                // segments with no such property are skipped.
                PropertyInfo RefProp = CurrentRef.GetType().GetProperty(SubPath.Path);
                if (RefProp == null)
                    continue;
                object ObjRef = RefProp.GetValue(CurrentRef, null);

                // Only DataRef values and IList contents are followed; any other property value
                // ends that branch.
                if (ObjRef is DataRef)
                {
                    DataRef TheRef = ObjRef as DataRef;
                    PreCacheRef(RefsToLoad, RefPaths, TheRef, SubPath, ExceptionsPanel);
                }
                else
                    if (ObjRef is System.Collections.IList)
                {
                    foreach (object o in (ObjRef as System.Collections.IList))
                    {
                        if (o is DataRef)
                            PreCacheRef(RefsToLoad, RefPaths, o as DataRef, SubPath, ExceptionsPanel);
                        else
                            if (o is DataObj)
                            PreCacheObj(RefsToLoad, RefPaths, o as DataObj, SubPath, ExceptionsPanel);
                    }
                }
            }
        }
        void PreCacheRef(List<DataRef> RefsToLoad, Dictionary<DataRef, Dictionary<string, PathItem>> RefPaths, DataRef Ref, PathItem Path)
        {
            PreCacheRef(RefsToLoad, RefPaths, Ref, Path, null);
        }
        /// <summary>
        /// Cached refs are expanded at once; uncached ones are queued along with the PathItem to
        /// resume from once they load.
        /// </summary>
        void PreCacheRef(List<DataRef> RefsToLoad, Dictionary<DataRef, Dictionary<string, PathItem>> RefPaths, DataRef Ref, PathItem Path, UIElement ExceptionsPanel)
        {
            if (Ref.IsEmpty)
                return;

            // IsCached may read disk and, for a version mismatch, clear the stale copy so the ref
            // is queued instead.
            if (IsCached(Ref))
            {
                foreach (PathItem SubPath in Path.Subs)
                {
                    PropertyInfo RefProp = Ref.GetType().GetProperty(SubPath.Path);
                    if (RefProp == null)
                        continue;

                    object ObjRef = RefProp.GetValue(Ref, null);

                    if (ObjRef is DataRef)
                    {
                        DataRef TheRef = ObjRef as DataRef;
                        PreCacheRef(RefsToLoad, RefPaths, TheRef, SubPath, ExceptionsPanel);
                    }
                    else
                        if (ObjRef is System.Collections.IList)
                    {
                        foreach (object o in (ObjRef as System.Collections.IList))
                        {
                            if (o is DataRef)
                                PreCacheRef(RefsToLoad, RefPaths, o as DataRef, SubPath, ExceptionsPanel);
                            else
                                if (o is DataObj)
                            {
                                PreCacheObj(RefsToLoad, RefPaths, o as DataObj, SubPath, ExceptionsPanel);
                            }
                        }
                    }
                }
            }
            else
            {
                // Pending paths for a ref are keyed by their segment name, so when two different
                // PathItems with the same name reach one ref, only the first is kept.
                Dictionary<string, PathItem> FuturePaths = null;
                if (!RefPaths.TryGetValue(Ref, out FuturePaths))
                {
                    FuturePaths = new Dictionary<string, PathItem>();
                    RefPaths.Add(Ref, FuturePaths);
                }
                if (!FuturePaths.ContainsKey(Path.Path))
                {
                    FuturePaths.Add(Path.Path, Path);
                }
                // Added without a duplicate check, so a ref reached through several paths can be
                // listed more than once.
                RefsToLoad.Add(Ref);
            }
        }

        void LoadRefs(List<DataRef> RefsToLoad, List<DataRef> NewRefs, Dictionary<DataRef, Dictionary<string, PathItem>> RefPaths, Action<Exception> OnComplete, Action<int, int> OnProgress)
        {
            LoadRefs(RefsToLoad, NewRefs, RefPaths, null, OnComplete, OnProgress);
        }
        /// <summary>
        /// Consumes RefsToLoad from the front, one request per batch, and recurses from each
        /// response until the list is empty; NewRefs collects every loaded ref for the next level.
        /// </summary>
        void LoadRefs(List<DataRef> RefsToLoad, List<DataRef> NewRefs, Dictionary<DataRef, Dictionary<string, PathItem>> RefPaths, UIElement ExceptionsPanel, Action<Exception> OnComplete, Action<int, int> OnProgress)
        {   
            // Empty input ends the whole walk; this is how a PreCache level with nothing left to
            // load reports completion.
            if (RefsToLoad.Count == 0)
            {
                OnComplete(null);
                return;
            }

            if (OnProgress != null)
            {
                // Progress counts refs already loaded against those loaded plus those still
                // waiting. Example: 45 refs report 0/45, 20/45 and 40/45 across three requests of
                // 20, 20 and 5.
                int Progress = NewRefs.Count;
                int Total = NewRefs.Count + RefsToLoad.Count;
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    OnProgress(Progress, Total);
                });
            }

            int Count = LoadingQuant;
            if (RefsToLoad.Count < LoadingQuant)
                Count = RefsToLoad.Count;

            LoadObjectsRequest Request = new LoadObjectsRequest() { APIKey = APIKey, ExceptionsPanel = ExceptionsPanel };
            Request.Refs.AddRange(RefsToLoad.GetRange(0, Count));
            // Removed before sending, so the recursive call below starts at the next batch.
            RefsToLoad.RemoveRange(0, Count);
            Request.Send((LoadObjectsResponse Response, Exception Exception) =>
            {
                // An error stops the walk: remaining batches and deeper levels are abandoned.
                if (Exception != null)
                    OnComplete(Exception);
                else
                {
                    foreach (DataObj Obj in Response.Objects)
                    {
                        DataRef Ref = Obj.GetRef();
                        // The key comes from the returned object's own ref, and PreCache later
                        // looks this ref up in RefPaths to find its pending paths.
                        Update(Ref, Obj);

                        NewRefs.Add(Ref);
                    }

                    if (RefsToLoad.Count > 0)
                        LoadRefs(RefsToLoad, NewRefs, RefPaths, ExceptionsPanel, OnComplete, OnProgress);
                    else
                        PreCache(NewRefs, RefPaths, ExceptionsPanel, OnComplete, OnProgress);
                }
            });

        }

        void PreCache(System.Collections.IList Refs, Dictionary<DataRef, Dictionary<string, PathItem>> Paths, Action<Exception> OnComplete, Action<int, int> OnProgress)
        {
            PreCache(Refs, Paths, null, OnComplete, OnProgress);
        }
        /// <summary>
        /// Every element of Refs must be a DataRef with an entry in Paths; a missing entry makes
        /// the indexer throw KeyNotFoundException.
        /// </summary>
        void PreCache(System.Collections.IList Refs, Dictionary<DataRef, Dictionary<string, PathItem>> Paths, UIElement ExceptionsPanel, Action<Exception> OnComplete, Action<int, int> OnProgress)
        {
            List<DataRef> Refs2Load = new List<DataRef>();
            Dictionary<DataRef, Dictionary<string, PathItem>> Paths2Load = new Dictionary<DataRef, Dictionary<string, PathItem>>();
            foreach (DataRef Ref in Refs)
            {
                foreach (KeyValuePair<string, PathItem> Pair in Paths[Ref])
                {
                    PreCacheRef(Refs2Load, Paths2Load, Ref, Pair.Value, ExceptionsPanel);
                }
            }
            var NewRefs = new System.Collections.Generic.List<DataRef>();
            // A fresh list and path map per level, so refs queued at this level carry only the
            // deeper PathItems.
            LoadRefs(Refs2Load, NewRefs, Paths2Load, ExceptionsPanel, OnComplete, OnProgress);
        }

        public void PreCache(System.Collections.IList Refs, List<string> Paths, UIElement ExceptionsPanel, Action<Exception> OnComplete)
        {
            PreCache(Refs, Paths, ExceptionsPanel, OnComplete, null);
        }
        public void PreCache(System.Collections.IList Refs, List<string> Paths, Action<Exception> OnComplete, Action<int, int> OnProgress)
        {
            PreCache(Refs, Paths, null, OnComplete, OnProgress);
        }
        /// <summary>
        /// Entry point for path-based precaching: each string is a dotted property path read from
        /// every root ref.
        /// </summary>
        public void PreCache(System.Collections.IList Refs, List<string> Paths, UIElement ExceptionsPanel, Action<Exception> OnComplete, Action<int, int> OnProgress)
        {
            PathItem RootPath = new PathItem();

            foreach (string Path in Paths)
            {
                // Builds a tree of segments. Example: "Customer.Name" and "Customer.Address" give
                // root → Customer → {Name, Address}.
                RootPath.AddPaths(Path.Split('.'), 0);
            }

            Dictionary<DataRef, Dictionary<string, PathItem>> RefPaths = new Dictionary<DataRef, Dictionary<string, PathItem>>();
            foreach (DataRef Ref in Refs)
            {
                Dictionary<string, PathItem> PathSet = new Dictionary<string, PathItem>();
                // Every root ref starts at the root item under the empty name, matching the root
                // PathItem's own Path of "".
                PathSet.Add("", RootPath);
                // Root refs must be distinct, because Dictionary.Add throws on a repeated key.
                RefPaths.Add(Ref, PathSet);
            }

            PreCache(Refs, RefPaths, ExceptionsPanel, OnComplete, OnProgress);
        }

        /// <summary>
        /// Loads only the listed refs that are not cached, in one request with no batching and no
        /// path walking.
        /// </summary>
        public void PreCache(System.Collections.IList Refs, UIElement ExceptionsPanel, Action<Exception> OnComplete)
        {
            LoadObjectsRequest Request = new LoadObjectsRequest() { APIKey = APIKey, ExceptionsPanel = ExceptionsPanel };
            foreach (DataRef Ref in Refs)
            {
                if (IsCached(Ref))
                    continue;

                Request.Refs.Add(Ref);
            }

            if (Request.Refs.Count == 0)
            {
                OnComplete(null);
                return;
            }
                
            Request.Send((LoadObjectsResponse Response, Exception Exception) =>
            {
                if (Exception != null)
                    OnComplete(Exception);
                else
                {
                    foreach (CALTADEX.Data.DataObj Obj in Response.Objects)
                    {
                        DataRef Ref = Obj.GetRef();
                        Update(Ref, Obj);
                    }
                    OnComplete(null);
                }
            });
        }
        
        /// <summary>
        /// Marshals the result to the dispatcher; on failure the exception is shown at
        /// CurrentLocation and OnComplete is not called.
        /// </summary>
        public void PreCache(FrameworkElement CurrentLocation, DataRef Ref, Action OnComplete)
        {
            System.Collections.Generic.List<DataRef> Refs1 = new List<DataRef>();
            Refs1.Add(Ref);
            PreCache(Refs1, CurrentLocation, (Exception) =>
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (Exception != null)
                        Desktop.ShowException(CurrentLocation, Exception, () => { });
                    else
                        OnComplete();
                });
            });
        }

        /// <summary>
        /// Collects binding paths of bindings that have no explicit Source, read from every public
        /// static DependencyProperty field on the element's type and its base types; Paths is used
        /// as a set.
        /// </summary>
        public void GetBindings(FrameworkElement obj, Dictionary<string, bool> Paths)
        {
            BindingFlags Flags = BindingFlags.FlattenHierarchy | BindingFlags.Static | BindingFlags.Public;
            FieldInfo[] Fields = obj.GetType().GetFields(Flags);
            IEnumerable<FieldInfo> Props = Fields.Where(f => f.FieldType == typeof(DependencyProperty));
            foreach (FieldInfo p in Props)
            {
                DependencyProperty DP = (DependencyProperty)p.GetValue(null);
                System.Windows.Data.BindingExpression Exp = obj.GetBindingExpression(DP);
                if (Exp == null)
                    continue;

                string CurrentPath = Exp.ParentBinding.Path.Path;
                if (string.IsNullOrEmpty(CurrentPath))
                    continue;
                if (Exp.ParentBinding.Source != null)
                    continue;
                if (Paths.ContainsKey(CurrentPath))
                    continue;

                Paths.Add(CurrentPath, true);
            }
        }

        /// <summary>
        /// Depth-first walk over the visual tree, gathering binding paths from every
        /// FrameworkElement found.
        /// </summary>
        void FindPaths(DependencyObject Root, Dictionary<string, bool> Paths)
        {
            if (Root is FrameworkElement)
            { 
                GetBindings(Root as FrameworkElement, Paths);
            }

            int count = VisualTreeHelper.GetChildrenCount(Root);
            for (int i = 0; i < count; i++)
            {
                FindPaths(VisualTreeHelper.GetChild(Root, i), Paths);
            }
        }

        /// <summary>
        /// Unless the page has its own list set, GetValue returns the metadata default, which is
        /// one List instance shared by all pages, so paths added this way are seen by every such
        /// page.
        /// </summary>
        public static void AddPath(Page Page, string Path)
        {
            List<string> Paths = (List<string>)Page.GetValue(PathsProperty);
            Paths.Add(Path);
        }

        /// <summary>
        /// Does nothing unless the page's DataContext is a DataRef; binding paths found in its
        /// visual tree plus paths added through AddPath are precached from that ref.
        /// </summary>
        public void PreCache(Page Page)
        {
            DataRef Ref = Page.DataContext as DataRef;
            if (Ref == null)
                return;

            List<DataRef> Refs = new List<DataRef>();
            Refs.Add(Ref);

            Dictionary<string, bool> ps = new Dictionary<string, bool>();
            FindPaths(Page, ps);
            List<string> Paths = new List<string>();
            foreach (string str in ps.Keys)
            {
                string s = str;
                Paths.Add(s);
            }
            foreach (string str in (List<string>)Page.GetValue(PathsProperty))
            {
                string s = str;
                Paths.Add(s);
            }
            

            PreCache(Refs, Paths, Page, (Exception) =>
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (Exception != null)
                        Desktop.ShowException(Page, Exception, () => { });
                    else
                    {
                        // Assigning null and then the same object makes the bindings read their
                        // values again, now from the filled cache; assigning the same value once
                        // would not trigger that.
                        var c = Page.DataContext;
                        Page.DataContext = null;
                        Page.DataContext = c;
                    }
                });
            });
        }
        
        /// <summary>
        /// Node of the path tree built by AddPaths; the root has an empty Path and each child holds
        /// one segment.
        /// </summary>
        class PathItem
        {
            public string Path = "";
            public List<PathItem> Subs = new List<PathItem>();

            /// <summary>
            /// Adds Paths from Index onward, reusing an existing child with the same segment name
            /// so shared prefixes are stored once.
            /// </summary>
            public void AddPaths(string[] Paths, int Index)
            {
                if (Index >= Paths.Length)
                    return;

                foreach (var sub in Subs)
                    if (sub.Path == Paths[Index])
                    {
                        sub.AddPaths(Paths, Index + 1);
                        return;
                    }

                var Sub = new PathItem() { Path = Paths[Index] };
                Subs.Add(Sub);
                Sub.AddPaths(Paths, Index + 1);
            }
        }

        /// <summary>
        /// Persistent is the cache's own copy of the object; Temporary weakly points to the working
        /// copy last handed out by GetCached.
        /// </summary>
        class CacheRecord
        {
            public DataObj Persistent;
            public WeakReference Temporary;
        }

        /// <summary>
        /// Table row keyed by Key; Value holds the serialized object, or null for a ref marked
        /// deleted or unknown.
        /// </summary>
        public class LocalDBEntity
        {
            public string Key;
            public byte[] Value;
        }
        /// <summary>
        /// Stores a DataObj directly instead of bytes; InitDb and TryFixDB register only CommonDB,
        /// not this type's database.
        /// </summary>
        public class LocalDBEntityEx
        {
            public string Key;
            public DataObj Value;
        }
        public class CommonDB : BaseDatabaseInstance
        {
            protected override List<ITableDefinition> RegisterTables()
            {
                List<ITableDefinition> result = new List<ITableDefinition>();
                // One table of LocalDBEntity rows, indexed by the Key string.
                result.Add(CreateTableDefinition<LocalDBEntity, string>(Obj => Obj.Key));
                return result;
            }
        }
        public class CommonDBEx : BaseDatabaseInstance
        {
            protected override List<ITableDefinition> RegisterTables()
            {
                List<ITableDefinition> result = new List<ITableDefinition>();
                result.Add(CreateTableDefinition<LocalDBEntityEx, string>(Obj => Obj.Key));
                return result;
            }
            /// <summary>
            /// Makes Sterling skip members marked with NonSerializedExAttribute when storing
            /// objects in this database.
            /// </summary>
            public override Type IgnoreAttribute { get { return typeof(NonSerializedExAttribute); } }
        }

        public static StorageCache Current = new StorageCache();

        /// <summary>
        /// Attached-style property on Page holding extra paths for PreCache(Page); its default list
        /// is created once at registration.
        /// </summary>
        public static readonly DependencyProperty PathsProperty =  DependencyProperty.Register(
              "Paths", typeof(List<string>), typeof(Page),
              new PropertyMetadata(new List<string>(), (Obj, Args) =>
              {
              }));
	}
}
