using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Provides functionality for editing <see cref="ListControl"/> instances.
    /// </summary>
    public class ListEditor
    {
        private readonly SceneEditor _sceneEditor;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListEditor"/> class.
        /// </summary>
        /// <param name="sceneEditor">
        /// The <see cref="SceneEditor"/> instance.
        /// </param>
        public ListEditor(SceneEditor sceneEditor)
        {
            _sceneEditor = sceneEditor;
        }

        private void AddTemplateMap(Template template, HashSet<Template> seen, MappingCloneWriter writer)
        {
            // Each template is mapped only once; a repeated visit returns early.
            if (!seen.Add(template))
            {
                return;
            }

            // Elements under calculated properties and shared-control instances map their ids to
            // themselves, so cloned copies keep the same ids.
            foreach (var elem in template.GetObjects(p => p.IsCalculated || p == SharedControl.InstanceProperty).OfType<ViewElement>())
            {
                writer.SetId(elem.Id, elem.Id);
            }
        }
    }
}
