namespace Infragistics
{
    using System;
    using System.Collections.Generic;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    using Infragistics.Controls.Editors;
   
    /// <summary>
    /// Internal class, used by the MaskedEditor to group related mask parts together.
    /// </summary>
    /// <remarks>When for example an open step mask concurrent with two separate open step masks, the separators should not belong to any group.</remarks>
    internal class SectionManager : List<Section>
    {
        #region Infrastructure

        public SectionManager(MaskManager maskManager)
            : this(maskManager, null)
        { }

        /// <summary>
        /// Invoked when the MaskedEditor receives a request to create a new SectionManager.
        /// </summary>
        public SectionManager(MaskManager maskManager, List<Type> acceptedLiteralMasks)           
            : base()
        {
            int startIndex = -1;
            int length = 0, i = 0;
            foreach (MaskBase mask in maskManager)
            {
                if (mask.IsLiteral)
                {
                    if (acceptedLiteralMasks == null || acceptedLiteralMasks.Contains(mask.GetType()))
                    {
                        // Two accepted literals in a row close nothing the second time, so no
                        // empty sections are added.
                        if (startIndex > -1)
                        {
                            var section = new Section();
                            section.StartPosition = startIndex;
                            section.Length = length;
                            Add(section);
                            startIndex = -1;
                            length = 0;
                        }
                        // A separator still uses positions, so the next section starts after it.
                        i += mask.RequiredValueLength;
                        continue;
                    }
                }
                if (startIndex == -1)
                    startIndex = i;
                length += mask.RequiredValueLength;
                i += mask.RequiredValueLength;
            }

            // The last run has no closing literal and is added here. If there are no non-literal
            // masks, the list stays empty.
            if (startIndex > -1)
            {
                var section = new Section();
                section.StartPosition = startIndex;
                section.Length = length;
                Add(section);
            }
        }

        #endregion // Infrastructure
    }
}
