/*
 * Keeps a fixed, in-memory catalog of mock control entries and offers lookups over it. Each entry
 * pairs a display name and a category string with a key into the current application's resource
 * dictionary. The catalog fills its list once, in a static instance, and the two static methods
 * query only that instance, either by exact name or by category. An event-args type that carries a
 * control sits alongside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


namespace Infragistics.Prototypes.Model.Views.Controls
{
    public class MockControlDefinition
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public string ResourceKey { get; set; }
        /// <summary>
        /// Looked up in the application resources on every read and never cached, so it needs
        /// Application.Current to be set when it is accessed.
        /// </summary>
        public object Resource { get { return Application.Current.Resources[ResourceKey]; } }
        /// <summary>
        /// Uses the same key with "Data" appended, so "ColumnChartMockControl" reads the resource
        /// "ColumnChartMockControlData".
        /// </summary>
        public object ResourceData { get { return Application.Current.Resources[ResourceKey + "Data"]; } }



        /// <summary>
        /// Category value that GetMocks matches on. Several entries share one value; for example,
        /// five entries use "Chart".
        /// </summary>
        public String MockControl { get; set; }
    }


    public class MockControlCatalog
    {
        /// <summary>
        /// Built when the type initializes. The static lookups read only this instance, so other
        /// instances made through the public constructor have no effect on them.
        /// </summary>
        private readonly static MockControlCatalog _Instance = new MockControlCatalog();

        readonly IList<MockControlDefinition> _mockControlList;


        public MockControlCatalog()
        {
            // Eleven entries. GetMocks returns matches in this declaration order.
            _mockControlList = new[]
            { 

                new MockControlDefinition
                { 
                    MockControl = "Chart", 
                    Name = "Column Chart",
                    Description = "Column",
                    ResourceKey = "ColumnChartMockControl" },
                new MockControlDefinition
                    { 
                    MockControl = "Chart", 
                    Name = "Area Chart",
                    Description = "Area",
                    ResourceKey = "AreaChartMockControl" },
                new MockControlDefinition
                    { 
                    MockControl = "Chart", 
                    Name = "Bar Chart",
                    Description = "Bar",
                    ResourceKey = "BarChartMockControl" },
                new MockControlDefinition
                    { 
                    MockControl = "Chart", 
                    Name = "Line Chart",
                    Description = "Line",
                    ResourceKey = "LineChartMockControl" },
                new MockControlDefinition
                    { 
                    MockControl = "Chart", 
                    Name = "Pie Chart",
                    Description = "Pie",
                    ResourceKey = "PieChartMockControl" },
                new MockControlDefinition
                    { 
                    MockControl = "Gauge", 
                    Name = "Radial Gauge",
                    Description = "Radial",
                    ResourceKey = "RadialGaugeMockControl" },
                new MockControlDefinition
                    { 
                    MockControl = "Gauge", 
                    Name = "Linear Gauge",
                    Description = "Linear",
                    ResourceKey = "LineGaugeMockControl" },
                new MockControlDefinition
                    { 
                    MockControl = "Map", 
                    Name = "Street Map",
                    Description = "Street",
                    ResourceKey = "StreetMapMockControl" },
               new MockControlDefinition
                    { 
                    MockControl = "WebCam", 
                    Name = "WebCam",
                    Description = "WebCam",
                    ResourceKey = "WebCamMockControl" },
               new MockControlDefinition
                    { 
                    MockControl = "Coverflow", 
                    Name = "CoverFlow",
                    Description = "CoverFlow",
                    ResourceKey = "CoverFlowMockControl" },
               new MockControlDefinition
                    { 
                    MockControl = "VideoPlayer", 
                    Name = "VideoPlayer",
                    Description = "VideoPlayer",
                    ResourceKey = "VideoPlayerMockControl" },


            };
        }

        /// <summary>
        /// Returns the first entry whose Name is exactly equal, compared case-sensitively. For
        /// example, "Pie Chart" gives the entry keyed "PieChartMockControl". Any name that matches
        /// no entry, including null, returns null.
        /// </summary>
        public static MockControlDefinition GetMockControlDefinition(string name)
        {
            return _Instance._mockControlList.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>
        /// Builds a new list on each call, so callers can change it without touching the catalog.
        /// The match is case-sensitive: "Gauge" gives the radial and linear entries in that order,
        /// and "CoverFlow" gives an empty list rather than null, because the stored category is
        /// "Coverflow".
        /// </summary>
        public static IList<MockControlDefinition> GetMocks(string mockControl)
        {
            return _Instance._mockControlList.Where(d => d.MockControl == mockControl).ToList();
        }

      
    }


    /// <summary>
    /// Event data that carries the control an action refers to.
    /// </summary>
    public class ControlActionEventArgs : EventArgs
    {
        public Control ActionControl { get; set; }
    }







}
