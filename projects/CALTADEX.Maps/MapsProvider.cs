using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.IO;

using CALTADEX.Data;

namespace CALTADEX.Maps
{
    /////////////////////////////////////////////////////////////////////////////////////////////

    public abstract class MapsProvider
    {
        // Возвращает описание картографического сервиса
        
        public abstract string GetDescription();
        
        // Возвращает заголовок картографического сервиса
        
        public abstract string GetHeader();

        // Возвращает путь до папки, которая будет являться корнем для хранения тайлов изолированного хранилища
        
        public abstract string GetTileStorageFolder();

        // Вызывается при выгрузке программы, дружественное удаление объекта
        
        public abstract void Close();

        // Возвращает количество уровней детализации
        
        public abstract int ZoomLevelsCount { get; }

        // Возвращает уровень детализации по номеру

        public abstract ZoomLevel GetZoomLevel(int ZoomIndex);

        /// <summary>
        /// Chooses which MapProjection implementation Create builds for this provider's levels.
        /// </summary>
        public abstract MapProjectionType Projection { get; }

        // Постановка в очередь - запрос картинки - далее асинхронный вызов делегата Tile.OnLoadingComplete
        
        public abstract void BeginLoadingTile(Tile Tile);

        // Отмена некоторых запросов
        
        public abstract void CancelLoadingTile(Tile Tile);
    }

    // Базовый класс для проекций. Создаётся статическим методом Create
    
    public abstract class MapProjection
    {
        /// <summary>
        /// Throws for any projection type other than the two Mercator kinds.
        /// </summary>
        public static MapProjection Create(MapProjectionType ProjectionType, ZoomLevel Level)
        {
            if (ProjectionType == MapProjectionType.MercatorOnSphere)
                return new ProjectionMercatorOnSphere(Level);
            else if (ProjectionType == MapProjectionType.MercatorOnEllipsoidWGS84)
                return new ProjectionMercatorOnEllipsoidWGS84(Level);
            else
                throw new Exception("Вид проекции не поддерживается");
        }
        
        // Возвращает экранные координаты для заданных геодезических
        
        public abstract Point GeoToScreen(GeoPoint Coordinates);

        public abstract void GeoToScreen(List<GeoPoint> Positions);
        
        public abstract Point[] GeoToScreen(List<TrackPoint> Positions);

        // Возвращает геодезические координаты для заданных экранных
        
        public abstract GeoPoint ScreenToGeo(Point ScreenCoordinates);

    }

    // Базовый класс: сервис служб карт, работающих через интернет. Перекрывать каждую из служб, например, OSMProvider
    
    public abstract class WebMapsProvider : MapsProvider
    {
        // Адрес загрузки тайла и путь к нему в локальном хранилище
        
        public abstract Uri ПолучитьАдресЗагрузкиТайла(Tile Тайл);
        
        public abstract string GetTilePath(Tile Tile);
        
        public abstract string GetTileName(Tile Tile);
        
        // Строит список уровней детализации
        
        public abstract void ПостроитьУровниДетализации();
        
        // Поток загрузки растра из интернета
        
        private Thread ПотокПолученияРастра;

        // Флажок требования закрытия потока ПолучениеРастра
        
        private bool ВыполнятьПолучениеРастра;
        
        private AutoResetEvent СинхронизаторПолученияРастра;

        private AutoResetEvent СинхронизаторОстановкиПолученияРастра;

        // Очередь загрузки

        private List<Tile> ТайлыОжидающиеЗагрузки;

        // Набор запросов в стадии выполнения. Ассоциативный массив используется только для самого факта наличия
        // ассоциации, а результат извлечения из массива не используется

        private Dictionary<WebЗапрос, bool> ВыполняющиесяЗагрузки;

        // Максимальное количество потоков для загрузки. Служба может подбирать это число самостоятельно
        
        protected int МаксимальноеКоличествоПотоков;
        
        // Текущее количество потоков
        
        private int ТекущееКоличествоПотоков;

        // Вызывается после построения уровней детализации

        private Action ПриГотовностиСлужбы;
        
        // Класс WebЗапрос
        
        private class WebЗапрос
        {
            // Размер буфера данных ответа

            private const int РазмерБуфера = 65536;
            
            // Объект запроса HTTP

            private HttpWebRequest Request;

            // Контейнер, для которого выполняется запрос HTTP

            private Tile Тайл;

            // Ассоциация

            private WebMapsProvider Служба;

            // Поток ответа
            
            private Stream ПотокЗагрузки;
            
            // Буфер данных
            
            private byte[] БуферДанных = new byte[РазмерБуфера];
            
            // Загруженные данные
            
            private MemoryStream ЗагруженныеДанные = new MemoryStream();

            /// <summary>
            /// Each request fills one tile; the shared buffer and memory stream belong to this
            /// request alone.
            /// </summary>
            public WebЗапрос(WebMapsProvider Служба, Uri Адрес, Tile Тайл)
            {
                this.Служба = Служба;
                this.Тайл = Тайл;
                Request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(Адрес);
                // Uses the current user's credentials for the HTTP request.
                Request.UseDefaultCredentials = true;
            }

            // Выполняет запрос в потоке

            public void Выполнить()
            {
                // Создаётся асинхронный обработчик

                AsyncCallback Callback = delegate(IAsyncResult res)
                {
                    // Извлекаем адрес объекта Веб-запрос
                    WebЗапрос Зарчпрос = (WebЗапрос)res.AsyncState;

                    // On any response failure the slot is freed, the fetch thread is woken, and
                    // the tile is queued again, so a failing server is retried without limit.
                    try
                    {
                        // Ответ Http-объекта запроса
                        System.Net.WebResponse Response = Зарчпрос.Request.EndGetResponse(res);

                        // Инициируем начало чтения потока данных ответа
                        ПотокЗагрузки = Response.GetResponseStream();
                        // Reading continues in ЗагрузитьДанные, which chains further reads until
                        // the stream returns zero bytes.
                        ПотокЗагрузки.BeginRead(БуферДанных, 0, РазмерБуфера, new AsyncCallback(ЗагрузитьДанные), Зарчпрос);
                    }
                    catch (Exception е)
                    {
                        if (е is WebException && ((WebException)е).Response != null)
                            ((WebException)е).Response.Close();
                        if (Зарчпрос.ПотокЗагрузки != null)
                            Зарчпрос.ПотокЗагрузки.Close();
                        Служба.ОкончитьЗагрузку(this);
                        Служба.СинхронизаторПолученияРастра.Set();

                        Зарчпрос.Тайл.Data = null;
                        Служба.BeginLoadingTile(Зарчпрос.Тайл);
                    }
                };

                // Собственно, запрос HTTP. Дальнейшее - уже во вспомогательном потоке до окончания загрузки изображения
                Request.BeginGetResponse(Callback, this);
            }

            // Асинхронный обработчик события - доступность данных в потоке

            private void ЗагрузитьДанные(IAsyncResult asyncResult)
            {
                // Each read appends up to 65536 bytes; a zero count marks the end of the response.
                WebЗапрос Зарчпрос = (WebЗапрос)asyncResult.AsyncState;
                
                try
                {
                    System.IO.Stream ResponseStream = Зарчпрос.ПотокЗагрузки;

                    // Завершается очередное чтение ответа сервера
                    int Count = ResponseStream.EndRead(asyncResult);

                    // Проверяем, прочитано ли что-нибудь
                    if (Count > 0)
                    {
                        // Данные ответа есть. Запись в буфер загруженных данных
                        Зарчпрос.ЗагруженныеДанные.Write(БуферДанных, 0, Count);
                        
                        // Если сервер ещё что-то отправил, то начинаем чтение
                        ПотокЗагрузки.BeginRead(БуферДанных, 0, РазмерБуфера, new AsyncCallback(ЗагрузитьДанные), Зарчпрос);
                    }
                    else
                    {
                        // Данные ответа исчерпаны
                        ResponseStream.Close();
                        
                        // The first four bytes must start the PNG signature; shorter or other data
                        // throws and goes to the retry path.
                        Зарчпрос.Тайл.Data = Зарчпрос.ЗагруженныеДанные.ToArray();

                        // Проверка сигнатуры PNG
                        if (Зарчпрос.Тайл.Data.Length < 10)
                            throw new Exception("Bad image file");
                        if (Зарчпрос.Тайл.Data[0] != 137) throw new Exception("Bad image format");
                        if (Зарчпрос.Тайл.Data[1] != 80) throw new Exception("Bad image format");
                        if (Зарчпрос.Тайл.Data[2] != 78) throw new Exception("Bad image format");
                        if (Зарчпрос.Тайл.Data[3] != 71) throw new Exception("Bad image format");

                        // Событие о завершении выполнения запроса
                        if (Зарчпрос.Тайл.OnLoadingComplete != null)
                        {
                            // The completion handler runs on the network callback thread, before
                            // the download slot is released.
                            Зарчпрос.Тайл.OnLoadingComplete();
                        }

                        Служба.ОкончитьЗагрузку(this);
                        Служба.СинхронизаторПолученияРастра.Set();
                    }
                }
                catch (Exception ex)
                {
                    if (Зарчпрос.ПотокЗагрузки != null)
                        Зарчпрос.ПотокЗагрузки.Close();
                    // Failed downloads, including bad signatures, release the slot and requeue the
                    // tile.
                    Служба.ОкончитьЗагрузку(this);
                    Служба.СинхронизаторПолученияРастра.Set();
                     
                    Зарчпрос.Тайл.Data = null;
                    Служба.BeginLoadingTile(Зарчпрос.Тайл);
                }
            }
        }

        // Останавливает поток получения растров

        public override void Close()
        {
            // Same stop sequence as the rendering service: clear, drop the flag, wake the thread,
            // wait for its confirmation, abort.
            СинхронизаторОстановкиПолученияРастра.Reset();
            ВыполнятьПолучениеРастра = false;
            СинхронизаторПолученияРастра.Set();
            СинхронизаторОстановкиПолученияРастра.WaitOne();
            ПотокПолученияРастра.Abort();
        }

        // Выполняет вызов из класса MapRenderingService
        
        public override void BeginLoadingTile(Tile Тайл)
        {
            // A tile already waiting is not added twice, so repeated retries keep one queue entry.
            lock (ТайлыОжидающиеЗагрузки)
            {
                if (ТайлыОжидающиеЗагрузки.IndexOf(Тайл) >= 0)
                    return;
                
                ТайлыОжидающиеЗагрузки.Add(Тайл);
            }
            
            СинхронизаторПолученияРастра.Set();
            
            // Tile.Data будет считана в ЗагрузитьДанные
        }
        
        // Выполняет вызов из класса MapRenderingService
        
        public override void CancelLoadingTile(Tile Тайл)
        {
            // Only tiles still waiting are removed; a download already started cannot be cancelled
            // here.
            lock (ТайлыОжидающиеЗагрузки)
            {
                int Индекс = ТайлыОжидающиеЗагрузки.IndexOf(Тайл);
                if (Индекс < 0) return;

                ТайлыОжидающиеЗагрузки.RemoveAt(Индекс);
            }
        }

        // Вспомогательный метод. Ассоциируется с веб-запросом, помещается в контейнер ВыполняющиесяЗагрузки
        public void ЗагрузитьТайл(Tile Tile)
        {
            Uri Адрес = ПолучитьАдресЗагрузкиТайла(Tile);

            WebЗапрос Запрос = new WebЗапрос(this, Адрес, Tile);

            // The counter is raised before the request starts, so the fetch loop counts it at once
            // against the limit.
            lock (ВыполняющиесяЗагрузки)
                ВыполняющиесяЗагрузки.Add(Запрос, true);

            // Учитывается при сравнении с МаксимальноеКоличествоПотоков
            Interlocked.Increment(ref ТекущееКоличествоПотоков);

            Запрос.Выполнить();
        }

        // Вспомогательный метод. Освобождает контейнер ВыполняющиесяЗагрузки
        private void ОкончитьЗагрузку(WebЗапрос Запрос)
        {
            lock (ВыполняющиесяЗагрузки)
                ВыполняющиесяЗагрузки.Remove(Запрос);

            Interlocked.Decrement(ref ТекущееКоличествоПотоков);
        }

        // Строит уровни детализации и сообщает о готовности службы
        public void ИнициализироватьКарты()
        {
            ТекущееКоличествоПотоков = 0;
            ПостроитьУровниДетализации();
            if (ПриГотовностиСлужбы != null)
                ПриГотовностиСлужбы();
        }

        // Сигнализирует о завершении потока, получающего растры из интернета
        private void ОсвободитьКарты()
        {
            СинхронизаторОстановкиПолученияРастра.Set();
        }

        // Обработчик потока
        // Поток получает растры из интернета (из очереди) синхронизатором СинхронизаторПолученияРастра
        // Маркер выхода ВыполнятьПолучениеРастра
        private void ПолучениеРастра()
        {
            // Zoom levels are built on the fetch thread, so ZoomLevelsCount is not valid until
            // this has run.
            ИнициализироватьКарты();

            while (ВыполнятьПолучениеРастра)
            {
                СинхронизаторПолученияРастра.WaitOne();

                while (true)
                {
                    Tile Tile = null;
                    
                    // A tile is taken only while the running count is below the limit; otherwise
                    // the loop waits until a finishing download Sets the event.
                    lock (ТайлыОжидающиеЗагрузки)
                        if (ТайлыОжидающиеЗагрузки.Count > 0)
                            if (ТекущееКоличествоПотоков < МаксимальноеКоличествоПотоков)
                            {
                                Tile = ТайлыОжидающиеЗагрузки[0];
                                ТайлыОжидающиеЗагрузки.RemoveAt(0);
                            }

                    if (Tile == null)
                        break;
                    
                    ЗагрузитьТайл(Tile);
                }
            }

            ОсвободитьКарты();
        }
        // Конструктор запускает поток получения растров

        public WebMapsProvider()
        {
            ВыполняющиесяЗагрузки = new Dictionary<WebЗапрос, bool>();
            СинхронизаторПолученияРастра = new AutoResetEvent(false);
            СинхронизаторОстановкиПолученияРастра = new AutoResetEvent(false);
            ПотокПолученияРастра = new Thread(ПолучениеРастра);
            ТайлыОжидающиеЗагрузки = new List<Tile>();

            // Default of one parallel download; subclasses may change it in their constructors.
            МаксимальноеКоличествоПотоков = 1;
            ВыполнятьПолучениеРастра = true;
            ПотокПолученияРастра.Start();
        }
    }
}
