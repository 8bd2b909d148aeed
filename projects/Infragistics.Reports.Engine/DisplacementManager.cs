namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Keeps the layout of a section when its items change size: an item that grows pushes down the items that stand
    /// below it, and the section grows with them.
    /// </summary>
    internal abstract class DisplacementManager
    {
        protected const double Epsilon = 0.01;

        protected DisplacementManager(DisplacementMode mode)
        {
            this.Mode = mode;
        }

        public DisplacementMode Mode { get; private set; }
    }

    /// <summary>
    /// Places the items of a section while it is processed: an item comes below the items above it in the definition,
    /// moved down by as much as they grew.
    /// </summary>
    internal class DisplacementManagerForProcessing : DisplacementManager
    {
        private readonly List<KeyValuePair<double, double>> _growths = new List<KeyValuePair<double, double>>();
        private Section _section;
        private double _stepStart;

        public DisplacementManagerForProcessing()
            : base(DisplacementMode.Processing)
        {
        }

        /// <summary>
        /// Gets how much of the section's definition the previous processing steps (earlier fragments) laid out.
        /// </summary>
        public double AccumulatedDefinitionProgress { get; private set; }

        public void NotifyNewInstanceToProcess(Section section)
        {
            if (this._section != null)
            {
                this.AccumulatedDefinitionProgress += Math.Max(0, this._section.HeightInPx - this.Displacement(double.MaxValue));
            }

            this._section = section;
            this._stepStart = this.AccumulatedDefinitionProgress;
            this._growths.Clear();
        }

        /// <summary>
        /// Gets the top of an item in the current step's section: its top in the definition, less what earlier steps laid
        /// out, plus the growth of the items above it; 0 for an item that continues from an earlier step.
        /// </summary>
        public double ComputeControlTop(Reports.ReportItem definition, bool continuation)
        {
            if (continuation)
            {
                return 0;
            }

            var top = definition.DefinitionRect.Top;
            return Math.Max(0, top - this._stepStart) + this.Displacement(top);
        }

        public void NotifyControlMeasures(Instance.ReportItem instance)
        {
            var definition = instance.RelatedReportItem;
            var definitionBottom = definition.DefinitionRect.Bottom;
            var expectedBottom = Math.Max(0, definitionBottom - this._stepStart) + this.Displacement(definition.DefinitionRect.Top);
            this._growths.Add(new KeyValuePair<double, double>(definitionBottom, instance.InstanceRect.Bottom - expectedBottom + this.Displacement(definition.DefinitionRect.Top)));
        }

        public void AdjustContainerHeight()
        {
            var bottom = this._section.Items.Select(i => i.PositionYInPx + i.HeightInPx).DefaultIfEmpty(0).Max();
            this._section.HeightInPx = Math.Max(this._section.HeightInPx + this.Displacement(double.MaxValue), bottom);
        }

        // The growth of the items whose definition ends above top.
        private double Displacement(double top)
        {
            return this._growths.Where(g => g.Key <= top + Epsilon).Select(g => g.Value).DefaultIfEmpty(0).Max();
        }
    }

    /// <summary>
    /// Moves the items of a measured section down by as much as the items above them grew, and grows the section.
    /// </summary>
    internal class DisplacementManagerForMeasuring : DisplacementManager
    {
        private readonly Dictionary<Instance.ReportItem, KeyValuePair<double, double>> _original = new Dictionary<Instance.ReportItem, KeyValuePair<double, double>>();
        private readonly List<KeyValuePair<double, double>> _growths = new List<KeyValuePair<double, double>>();
        private Section _section;
        private double _originalHeight;

        public DisplacementManagerForMeasuring()
            : base(DisplacementMode.Measuring)
        {
        }

        public void NotifyNewInstanceToMeasure(Section section)
        {
            this._section = section;
            this._originalHeight = section.HeightInPx;
            this._original.Clear();
            this._growths.Clear();
            foreach (var item in section.Items)
            {
                this._original[item] = new KeyValuePair<double, double>(item.PositionYInPx, item.PositionYInPx + item.HeightInPx);
            }
        }

        /// <summary>
        /// Moves a measured item below the growth of the items above it, and notes its own growth.
        /// </summary>
        public void AdjustControlTop(Instance.ReportItem item)
        {
            KeyValuePair<double, double> original;
            if (!this._original.TryGetValue(item, out original))
            {
                return;
            }

            var displacement = this._growths.Where(g => g.Key <= original.Key + Epsilon).Select(g => g.Value).DefaultIfEmpty(0).Max();
            item.PositionYInPx = original.Key + displacement;
            this._growths.Add(new KeyValuePair<double, double>(original.Value, item.PositionYInPx + item.HeightInPx - original.Value));
        }

        public void AdjustContainerHeight()
        {
            var growth = this._growths.Select(g => g.Value).DefaultIfEmpty(0).Max();
            this._section.HeightInPx = Math.Max(this._originalHeight, this._originalHeight + growth);
        }
    }

    /// <summary>
    /// Cuts a section taller than the room left on a page: the items above the cut go to a new head section, the rest
    /// stay in the section, moved up.
    /// </summary>
    internal class DisplacementManagerForSplit : DisplacementManager
    {
        private Section _section;

        public DisplacementManagerForSplit()
            : base(DisplacementMode.SplittingHead)
        {
        }

        /// <summary>
        /// Gets the height cut off the section by the last split.
        /// </summary>
        public double CutHeight { get; private set; }

        public void NotifyNewInstanceToSplit(Section section)
        {
            this._section = section;
            this.CutHeight = 0;
        }

        /// <summary>
        /// Gets the section itself when it fits <paramref name="availableHeight"/>, null when it is still being built
        /// (its rest is in a later fragment) and fits a page, else its head cut at the room left.
        /// </summary>
        public Section Split(double maxHeightAllowed, double availableHeight)
        {
            var section = this._section;
            if (section.HeightInPx <= availableHeight + Epsilon && !section.SplittedItem)
            {
                return section;
            }

            if (section.SplittedItem && section.HeightInPx <= maxHeightAllowed + Epsilon)
            {
                return null;
            }

            // The cut goes above the first item that crosses it, unless that leaves nothing on a fresh page.
            var cut = availableHeight;
            var crossing = section.Items.Where(i => i.PositionYInPx < cut - Epsilon && i.PositionYInPx + i.HeightInPx > cut + Epsilon).ToList();
            if (crossing.Any())
            {
                var top = crossing.Min(i => i.PositionYInPx);
                cut = top > Epsilon || availableHeight < maxHeightAllowed - Epsilon ? top : cut;
            }

            if (cut <= Epsilon)
            {
                return null;
            }

            var head = (Section)section.CreateNewEmptyReportItemBasedOn();
            head.HeightInPx = cut;
            head.SplittedItem = true;
            foreach (var item in section.Items.Where(i => i.PositionYInPx < cut - Epsilon).ToList())
            {
                section.Items.Remove(item);
                head.Items.Add(item);
            }

            foreach (var item in section.Items)
            {
                item.PositionYInPx -= cut;
            }

            section.HeightInPx -= cut;
            section.OverlappedHeight += cut;
            section.Continuation = true;
            this.CutHeight = cut;
            return head;
        }
    }

    /// <summary>
    /// Joins the continuation of a split section, met in a later fragment, to the section it continues.
    /// </summary>
    internal class DisplacementManagerForJoin : DisplacementManager
    {
        private Section _section;

        public DisplacementManagerForJoin()
            : base(DisplacementMode.Joining)
        {
        }

        public void NotifyNewInstanceToJoin(Section section)
        {
            this._section = section;
        }

        /// <summary>
        /// Takes note that the section being joined to lost its head to a page.
        /// </summary>
        public void NotifyProgress(DisplacementManagerForSplit split)
        {
        }

        public void Join(Section continuation)
        {
            if (this._section == null)
            {
                return;
            }

            foreach (var item in continuation.Items.ToList())
            {
                continuation.Items.Remove(item);
                item.PositionYInPx += this._section.HeightInPx;
                this._section.Items.Add(item);
            }

            this._section.HeightInPx += continuation.HeightInPx;
            this._section.SplittedItem = continuation.SplittedItem;
            if (!continuation.SplittedItem)
            {
                this._section = null;
            }
        }
    }
}
