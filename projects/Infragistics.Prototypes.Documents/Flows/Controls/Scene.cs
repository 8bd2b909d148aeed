/*
 * Holds the data for one scene: image URIs, optional transforms and projection, thumbnail size and
 * placement, and the attributes that Filter tests against a set of search criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Flows.Controls
{
	public class Scene
	{
		private readonly bool _containsHotSpot;

		/// <summary>
		/// The hot-spot flag is fixed at construction and defaults to true. ContainsHotSpot only
		/// reports it.
		/// </summary>
		public Scene(bool containsHotSpot = true)
		{
			_containsHotSpot = containsHotSpot;
		}

		public Uri Image { get; set; }

		public Uri ImageLowRes { get; set; }

		public CompositeTransform Transform { get; set; }

		public PlaneProjection Projection { get; set; }

		public CompositeTransform AlternativeTransform { get; set; }

		public string Id { get; set; }

		public string Name { get; set; }
		
		public string Category { get; set; }

		public List<string> Characters { get; set; }

		public double ThumbnailWidth { get; set; }

		public double ThumbnailHeight { get; set; }

		public double ThumbnailPositionLeft { get; set; }

		public double ThumbnailPositionTop { get; set; }

        public Gender Gender { get; set; }

        public int NumberOfPeople { get; set; }

        public string Place { get; set; }

		public bool ContainsHotSpot()
		{
			return _containsHotSpot;
		}

        /// <summary>
        /// Every criterion must pass. Gender.Both, 0 people and the place "Any" each act as
        /// wildcards. A valuePeople of 3 means three or more, so it matches scenes with 3 or with 5
        /// people. An empty characters sequence passes the last test. Otherwise Characters must be
        /// set and share at least one name with it.
        /// </summary>
        public bool Filter(Gender valueGender, int valuePeople, string place, IEnumerable<string> characters)
        {
            var fil = true;
            
            fil = fil && (valueGender == this.Gender || valueGender == Gender.Both);
	        fil = fil && (valuePeople == NumberOfPeople || valuePeople == 0 || (valuePeople == 3 && !(NumberOfPeople < valuePeople)));
	        fil = fil && (this.Place == place || place == "Any");
	        fil = fil && (!characters.Any() || Characters.Any(s => characters.Any(c => c == s)));

            return fil;
        }
	}
}
