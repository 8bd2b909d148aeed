/*
 * Describes a web tile source for the base loading thread: the server address, isolated-storage
 * names and 18 spherical Mercator zoom levels. The base constructor starts a thread that calls
 * ПостроитьУровниДетализации, and until it runs УровниДетализации is null, so ZoomLevelsCount and
 * GetZoomLevel fail before then.
 */
using System;
using System.Windows;

using CALTADEX.Data;

namespace CALTADEX.Maps
{
    public class OSMProvider : WebMapsProvider
    {
        /// <summary>Tile server base address (a setting: the client sets it from its "TileUrl" init parameter).</summary>
        public static string TileUrl = "http://tile.openstreetmap.org/";
        // Уровни детализации
        private ZoomLevel[] УровниДетализации;
        
        /// <summary>
        /// Field initializers run before the base constructor, so these sizes are set before the
        /// loading thread builds the levels.
        /// </summary>
        private int ВысотаТайла = 256;
        private int ШиринаТайла = 256;
                
        public OSMProvider()
        {
            // Caps the number of downloads running at once in the base class.
            this.МаксимальноеКоличествоПотоков = 1;
        }

        public override string GetDescription()
        {
            return "OpenStreet maps";
        }

        public override string GetHeader()
        {
            return "OpenStreet";
        }

        public override string GetTileStorageFolder()
        {
            return "OSM";
        }

        public override MapProjectionType Projection
        {
            get
            {
                return MapProjectionType.MercatorOnSphere;
            }
        }

        // Количество уровней детализации
        public override int ZoomLevelsCount
        {
            get
            {
                return УровниДетализации.Length;
            }
        }

        public override ZoomLevel GetZoomLevel(int НомерУровня)
        {
            // Valid indices are 0 to 17; any other index throws.
            return УровниДетализации[НомерУровня];
        }

        public override void ПостроитьУровниДетализации()
        {
            УровниДетализации = new ZoomLevel[18];

            for (int I = 0; I < 18; I++)
            {
                ZoomLevel Уровень = new ZoomLevel();
                УровниДетализации[I] = Уровень;
                Уровень.Index = I;
                Уровень.TopLeft.Lat = 85.0511;
                Уровень.TopLeft.Lon = -180;

                // S becomes 2 to the power I: level 0 gives 1, level 3 gives 8.
                int index = I + 1;
                int S = 1;
                for (int i = 1; i < index; i++)
                    S *= 2;
                Уровень.TileWidth = 256;
                Уровень.TileHeight = 256;
                // Level 3 is 8 × 256 = 2048 pixels wide, giving 8 rows and 8 columns; since the
                // size is an exact multiple of 256, the round-up checks below never add a tile.
                Уровень.TotalWidth = S * 256;
                Уровень.TotalHeight = S * 256;
                Уровень.RowsCount = (int)Уровень.TotalHeight / ВысотаТайла;
                if (Уровень.RowsCount * ВысотаТайла < Уровень.TotalHeight)
                    Уровень.RowsCount++;
                Уровень.ColumnsCount = (int)Уровень.TotalWidth / ШиринаТайла;
                if (Уровень.ColumnsCount * ШиринаТайла < Уровень.TotalWidth)
                    Уровень.ColumnsCount++;
            }
        }

        public override Uri ПолучитьАдресЗагрузкиТайла(Tile Тайл)
        {
            // Zoom 3, column 5, row 2 gives the base address followed by 3/5/2.png.
            return new Uri(TileUrl +
                Тайл.ZoomLevelIndex.ToString() + "/" + Тайл.Col.ToString() + "/" + Тайл.Row.ToString() + ".png");
        }
        public override string GetTilePath(Tile Tile)
        {
            // The same tile is stored as OSM/3/5 with name 2.png.
            return "OSM/" + Tile.ZoomLevelIndex.ToString() + "/" + Tile.Col.ToString();
        }
        public override string GetTileName(Tile Tile)
        {
            return Tile.Row.ToString() + ".png";
        }
    }
}
