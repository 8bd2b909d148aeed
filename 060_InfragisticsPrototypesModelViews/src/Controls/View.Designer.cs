using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{    
    public partial class MenuItem
    {
        void Initialize()
        {
            Text = String.Empty;
        }
    }



    public partial class Text
    {
        public Bounds Bounds
        {
            get { return BoundsHelper.GetBounds(this); }
        }
 

    }
}
