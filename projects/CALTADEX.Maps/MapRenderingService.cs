using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.IO;
using System.IO.IsolatedStorage;

namespace CALTADEX.Maps
{
    // Класс предоставляет изображения Tile по запросу контролов GeoMap.
    //
    // Загрузка изображений выполняется с помощью объекта MapsProvider. Могут быть различные реализации этого класса для
    // поддержки различных форматов карт.

    public class MapRenderingService
    {
        // Служба получения изображений используется для загрузки недостающих тайлов
        public MapsProvider Service;

        // КЭШ загруженных тайлов
        private Dictionary<long, Tile> TileCache;

        // Поток, в котором получаются изображения Tile для контролов GeoMap
        private Thread TileRenderingThread;

        // Очередь изображений Tile, ожидающих обработки
        private List<TilePresentation> TileRenderingQueue;

        // Синхронизатор сигнализирует о постановке изображения в очередь изображений Tile, ожидающих обработки
        private AutoResetEvent TileRenderingQueueSync;

        // Синхронизатор сигнализирует о завершении нити рендеринга для метода Stop
        private AutoResetEvent TileRenderingQueueAbortSync;

        // Сигнал выполнения нити TileRenderingThread
        private bool DoRender;

        // Присоединённые к экземпляру класса контролы
        private List<WeakReference> AttachedMapControls;


        // Изолированное хранилище обнаружило ошибку.
        // Чтобы не останавливать работу по причине сбоев в хранилище, все функции переходят в пассивный режим.
        // Проверка выполняется перед каждым вызовом функций работы с хранилищем. В случае обнаружения ошибки
        // в одной из функций, флаг ставится и дальше функции не выполняются
        private bool IsolatedStorageFaulted = false;

        /// <summary>
        /// The rendering thread starts here and runs until Stop is called, so every instance must
        /// be stopped or the thread stays alive.
        /// </summary>
        public MapRenderingService()
        {
            AttachedMapControls = new List<WeakReference>();

            TileCache = new Dictionary<long, Tile>();
            TileRenderingQueue = new List<TilePresentation>();
            TileRenderingQueueSync = new AutoResetEvent(false);
            TileRenderingQueueAbortSync = new AutoResetEvent(false);
            DoRender = true;

            TileRenderingThread = new Thread(Render);
            TileRenderingThread.Start();
        }

        /// <summary>
        /// Dead weak references are dropped while scanning, and a control already attached is not
        /// added a second time.
        /// </summary>
        public void AttachMapControl(MapControl Поле)
        {
            int I = 0;
            while (I < AttachedMapControls.Count)
            {
                MapControl Контрол = AttachedMapControls[I].Target as MapControl;
                if (Контрол == null)
                    AttachedMapControls.RemoveAt(I);
                else
                {
                    if (Контрол == Поле) return;
                    I++;
                }
            }

            AttachedMapControls.Add(new WeakReference(Поле));
        }

        /// <summary>
        /// Removes the given control and any collected ones in the same pass; the index only
        /// advances when nothing was removed at it.
        /// </summary>
        public void DetachMapControl(MapControl Поле)
        {
            int I = 0;
            while (I < AttachedMapControls.Count)
            {
                MapControl Контрол = AttachedMapControls[I].Target as MapControl;
                if (Контрол == null)
                    AttachedMapControls.RemoveAt(I);
                else
                    if (Контрол == Поле) AttachedMapControls.RemoveAt(I);
                else
                    I++;
            }
        }
        
        // Запрашивает изображение

        public void BeginRendering(TilePresentation TilePresentation)
        {
            // Every call here must be balanced by CancelRendering, which calls EndOperation on the
            // same control.
            TilePresentation.MapControl.OperationBegin();
            
            // Tiles are shared per level, column and row, so two presentations of the same cell
            // reuse one Tile and its data.
            long Ключ = Tile.GetKey(TilePresentation.Level.Index, TilePresentation.Col, TilePresentation.Row);
            Tile Тайл = null;
            if (!TileCache.TryGetValue(Ключ, out Тайл))
            {
                // Нет такого Tile в кэше. Добавляем
                Тайл = new Tile();
                Тайл.ZoomLevelIndex = TilePresentation.Level.Index;
                Тайл.Row = TilePresentation.Row;
                Тайл.Col = TilePresentation.Col;
                Тайл.Key = Ключ;
                TileCache.Add(Ключ, Тайл);
            }

            TilePresentation.Tile = Тайл;

            AddTileToRenderQueue(TilePresentation);
        }

        // Постановка запроса в очередь

        private void AddTileToRenderQueue(TilePresentation TilePresentation)
        {
            // A stale load handler is removed before queueing again, so one presentation never
            // holds two handlers on the tile's completion event.
            TilePresentation.OnRenderComplete = false;

            // Если остался обработчик загрузки — удалить
            if (TilePresentation.OnLoadEvent != null)
            {
                TilePresentation.Tile.OnLoadingComplete -= TilePresentation.OnLoadEvent;
                TilePresentation.OnLoadEvent = null;
            }

            lock (TileRenderingQueue)
                TileRenderingQueue.Add(TilePresentation);

            // The event is auto-reset; one Set wakes the render loop, which then drains the whole
            // queue, so several adds before it wakes are not lost.
            TileRenderingQueueSync.Set();
        }
        
        // Отменяет операцию получения образа
        
        public bool CancelRendering(TilePresentation TilePresentation)
        {
            // The queue removal below runs even when the tile already has data; only the download
            // cancel depends on Data being null.
            TilePresentation.MapControl.EndOperation();
            
            // Если данных ещё нет, отменяем загрузку тайла через службу карт
            if (TilePresentation.Tile.Data == null)
            {
                // Снимаем обработчик завершения загрузки
                if (TilePresentation.OnLoadEvent != null)
                {
                    TilePresentation.Tile.OnLoadingComplete -= TilePresentation.OnLoadEvent;
                    TilePresentation.OnLoadEvent = null;
                    TilePresentation.OnRenderComplete = true;
                }
                Service.CancelLoadingTile(TilePresentation.Tile);
            }

            // Удаление из очереди рендеринга. Этот код необходимо исполнить в любом случае
            lock (TileRenderingQueue)
            {
                // Returns true only if the request was still waiting in the render queue; a
                // request already taken by the render thread returns false.
                int P = TileRenderingQueue.IndexOf(TilePresentation);
                if (P >= 0)
                {
                    TileRenderingQueue.RemoveAt(P);
                    return true;
                }
            }
            
            return false;
        }

        // Выполняется, когда нить TileRenderingThread была запущена. В этом процессе нить получает тайлы по одному из
        // TileRenderingQueue и рисует на экране
        
        private void Render()
        {
            // The flag is checked only after each wake-up, so Stop must Set the queue event for
            // the loop to see it.
            while (DoRender)
            {
                TileRenderingQueueSync.WaitOne();

                while (true)
                {
                    Action A = null;

                    TilePresentation TilePresentation = null;

                    // The lock is held only while taking the head item; disk reads and dispatching
                    // run outside it so producers are not blocked.
                    lock (TileRenderingQueue)
                        if (TileRenderingQueue.Count > 0)
                        {
                            TilePresentation = TileRenderingQueue[0];
                            TileRenderingQueue.RemoveAt(0);
                        }

                    // Очередь рендеринга пуста
                    // Ожидание очередного сигнала (вход в очередь) или отмены
                    
                    if (TilePresentation == null)
                        break;

                    // Нужна загрузка
                    if (TilePresentation.Tile.Data == null)
                    {
                        // The disk cache is tried before the network; a hit skips the download
                        // entirely.
                        LoadFromDisk(TilePresentation.Tile);
                        if (TilePresentation.Tile.Data != null)
                        {
                            // Прочиталось с диска.
                            // Вывод на экран в потоке интерфейса
                            MemoryStream ST = new MemoryStream(TilePresentation.Tile.Data);
                            // Drawing has to run on the UI thread that owns the presentation, so
                            // it is posted through its dispatcher.
                            TilePresentation.Presentation.Dispatcher.BeginInvoke
                            (
                                delegate
                                {
                                    TilePresentation.MapCanvas.BeginRendering();
                                    TilePresentation.MapCanvas.SetPictureFromStream(ST);
                                    TilePresentation.MapControl.Overlay.Draw(TilePresentation);
                                    TilePresentation.MapCanvas.EndRendering();

                                    TilePresentation.OnRenderComplete = true;
                                }
                            );
                        }
                        else
                        {
                            // Неудачная попытка загрузить с диска.
                            // Асинхронный HTTP-запрос.
                            if (A == null)
                                A = () =>
                                {
                                    // On download completion the presentation is queued again;
                                    // Data is now set, so the next pass takes the cached branch
                                    // and draws it.
                                    AddTileToRenderQueue(TilePresentation);
                                    if (TilePresentation.Tile.Data != null)
                                        SaveToDisk(TilePresentation.Tile);
                                };

                            // The handler is kept on the presentation so that AddTileToRenderQueue
                            // and CancelRendering can unsubscribe exactly this delegate.
                            TilePresentation.OnLoadEvent = A;
                            TilePresentation.Tile.OnLoadingComplete += TilePresentation.OnLoadEvent;
                            Service.BeginLoadingTile(TilePresentation.Tile);
                        }
                    }
                    else
                    {
                        // Выводим на экран из кэша
                        MemoryStream ST = new MemoryStream(TilePresentation.Tile.Data);
                        TilePresentation.Presentation.Dispatcher.BeginInvoke
                        (
                            delegate
                            {
                                TilePresentation.MapCanvas.BeginRendering();
                                TilePresentation.MapCanvas.SetPictureFromStream(ST);
                                TilePresentation.MapControl.Overlay.Draw(TilePresentation);
                                TilePresentation.MapCanvas.EndRendering();

                                TilePresentation.OnRenderComplete = true;
                            }
                        );
                    }
                }
            }

            // Lets Stop know the loop has exited before it aborts the thread.
            TileRenderingQueueAbortSync.Set();
        }

        public void RenderOverlay(TilePresentation Tile)
        {
            Tile.MapControl.Overlay.Draw(Tile);
        }

        private static Random R = new Random();

        // Завершает

        public void Stop()
        {
            // Order matters: clear the exit signal, drop the flag, wake the loop so it sees the
            // flag, then wait until it reports it has left.
            TileRenderingQueueAbortSync.Reset();
            DoRender = false;
            TileRenderingQueueSync.Set();
            TileRenderingQueueAbortSync.WaitOne();
            TileRenderingThread.Abort();
        }

        // Вызывается для сброса в пустоту кэша

        public void СброситьКэшТайлов()
        {
            // Only the memory cache is cleared; tiles saved in isolated storage stay and will be
            // read back from disk.
            TileCache.Clear();
        }

        public string Заголовок
        {
            get
            {
                return Service.GetHeader();
            }
        }
        
        /// <summary>
        /// After the cache is cleared, every live control re-applies its visible frame so its tiles
        /// are requested again.
        /// </summary>
        public void ОбновитьКарты()
        {
            // Для того, чтобы обновить, надо загрузить заново тайлы, а сделать это можно только перерисовкой с нуля.

            СброситьКэшТайлов();

            // Имея адреса всех присоединённых контролов, для них перерисовываем области, 
            // отображаемые на экране.

            int I = 0;
            while (I < AttachedMapControls.Count)
            {
                MapControl Контрол = AttachedMapControls[I].Target as MapControl;
                if (Контрол == null)
                    AttachedMapControls.RemoveAt(I);
                else
                {
                    GeoFrame VisibleArea = Контрол.GetCurrentGeoFrame();
                    if (VisibleArea != null)
                        Контрол.SetOptimalZoomByFrame(VisibleArea);
                    
                    I++;
                }
            }
        }

        #region Работа с кэшем тайлов

        // Обращается к хранилищу тайлов и пытается загрузить в тайл

        private void LoadFromDisk(Tile Tile)
        {
            // After one storage failure all disk access is skipped for the rest of this instance's
            // life.
            if (IsolatedStorageFaulted) return;

            string FileName = Service.GetTileStorageFolder() + "\\" + Tile.GetStoragePath() + "\\" + Tile.GetStorageFileName();

            try
            {
                using (IsolatedStorageFile F = IsolatedStorageFile.GetUserStoreForAssembly())
                    if (F.FileExists(FileName))
                    {
                        using (IsolatedStorageFileStream S = F.OpenFile(FileName, FileMode.Open))
                        {
                            // The file length sizes the buffer; the tile counts as loaded when
                            // Data is non-null.
                            Tile.Data = new byte[S.Length];
                            S.Read(Tile.Data, 0, Tile.Data.Length);
                        }
                    }
            }
            catch (Exception e)
            {
                // Any read failure leaves Data null so the tile falls through to the network; only
                // IsolatedStorageException disables storage.
                Tile.Data = null;
                if (e is IsolatedStorageException)
                {
                    IsolatedStorageFaulted = true;
                }
            }
        }

        // Обращается к хранилищу тайлов и сохраняет в него тайл

        private void SaveToDisk(Tile Tile)
        {
            if (IsolatedStorageFaulted) return;
            if (Tile.Data == null) return;

            // Here the path is the folder only; the file name is appended when the file is
            // created.
            string FileName = Service.GetTileStorageFolder() + "\\" + Tile.GetStoragePath();

            try
            {
                using (IsolatedStorageFile F = IsolatedStorageFile.GetUserStoreForAssembly())
                {
                    if (!F.DirectoryExists(FileName))
                    {
                        F.CreateDirectory(FileName);
                    }
                    
                    using (IsolatedStorageFileStream S = F.CreateFile(FileName + "\\" + Tile.GetStorageFileName()))
                    {
                        S.Write(Tile.Data, 0, Tile.Data.Length);
                        S.Close();
                    }
                }
            }
            catch (Exception e)
            {
                if (e is IsolatedStorageException)
                {
                    IsolatedStorageFaulted = true;
                }
            }
        }
    }

        #endregion
}
