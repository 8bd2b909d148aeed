using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Windows.Data;


namespace CALTADEX.GUI
{
    /// <summary>
    /// Класс, реализующий TextBlock для поддержки подсказок.
    /// </summary>
    public class DescriptionTextBlock : UserControl
    {
        private Object _Target;
        
        /// <summary>
        /// Textblock, который размещается в данном контроле, с целью реализации подсказки, для указанного свойства.
        /// </summary>
        public TextBlock TB = new TextBlock();
        
        /// <summary>
        /// Конструктора текстового блока с подсказками.
        /// </summary>
        public DescriptionTextBlock()
        {
            Content = TB;
            // Placeholder text shown until Target is assigned.
            TB.Text = "defffffffff";
        }
        
        public Object Target
        {
            get 
            {
                return _Target;
            }
            set
            {
                _Target = value;
                Binding B = value as Binding;
                
                // Shows the target's string form; a Binding object is displayed as its type name,
                // not evaluated.
                TB.Text=Convert.ToString(value);
            }
        }
    }

}
