using System.Windows.Controls;

namespace CALTADEX.Maps
{
    public partial class ObjectsGroupDetalization : UserControl
    {
        /// <summary>
        /// Builds the controls declared in the XAML markup.
        /// </summary>
        public ObjectsGroupDetalization()
        {
            // Вызов метода InitializeComponent является обязательным для определенных классов в файле XAML
            InitializeComponent();
        }
    }
}
