/*
 * Computes the rectangle a designer adorner occupies from an ordered list of placement rules. Each
 * rule returns additive terms computed as factor times a measured size plus offset.
 * Adorner-relative rules measure the adorner's DesiredSize, and content-relative rules measure the
 * reference element's ActualWidth/ActualHeight or RenderSize. ComputePlacement sums every term,
 * applies the scale to the render transform or to the rectangle size, and reports whether any term
 * binds width or height. GetSimetricPlacement derives a second rule list that mirrors position
 * rules across the content on X and/or Y. Because all terms are summed, rule order does not change
 * the computed rectangle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Designers.Features;

namespace Infragistics.Designers
{
    /// <summary>
    /// Read-only result of ComputePlacement: the final rectangle plus whether at least one
    /// contributing term asked to bind the adorner's width or height.
    /// </summary>
    internal struct AdornerPlacementResult
    {
        private readonly Rect _bounds;
        private readonly bool _bindWidth;
        private readonly bool _bindHeight;

        public AdornerPlacementResult(Rect bounds, bool bindWidth, bool bindHeight)
        {
            _bounds = bounds;
            _bindHeight = bindHeight;
            _bindWidth = bindWidth;
        }

        public Rect Bounds
        {
            get { return _bounds; }
        }

        public bool BindWidth
        {
            get { return _bindWidth; }
        }

        public bool BindHeight
        {
            get { return _bindHeight; }
        }
    }

    /// <summary>
    /// Ordered rule list. The helper methods under Metadata only append, and nothing removes
    /// duplicates, so two rules of the same type both add to the sums.
    /// </summary>
    public class AdornerPlacementCollection : List<IAdornerPlacement>
    {
        public AdornerPlacementCollection()
            : this(false)
        {
        }

        /// <summary>
        /// scale only sets ReferencedElementScale; ComputePlacement receives its scale as an
        /// argument and does not read this property.
        /// </summary>
        public AdornerPlacementCollection(bool scale)
        {
            ReferencedElementScale = scale;
            
        }

        public FrameworkElement RelativeTo { get; private set; }
        public bool ReferencedElementScale { get; private set; }
        public bool AutoArrange { get; private set; }

        // AdornerPlacementCollection - instance methods -------------------------------------------

        #region Metadata


        public void PositionRelativeToAdornerHeight(double factor, double offset)
        {
            // Top moves by factor times the adorner's desired height plus offset; for example
            // factor -1 and offset 0 place the adorner so that its bottom edge sits on the
            // reference top.
            Add(new PositionRelativeToAdornerHeight(factor, offset));
        }

        public void PositionRelativeToAdornerWidth(double factor, double offset)
        {
            // Left moves by factor times the adorner's desired width plus offset, scaled only when
            // horizontal stretch is Scale.
            Add(new PositionRelativeToAdornerWidth(factor, offset));
        }

        public void PositionRelativeToContentHeight(double factor, double offset)
        {
            // Top moves by (offset + factor × content ActualHeight) × scale; factor 1 and offset 0
            // put the adorner's top on the content's bottom edge.
            Add(new PositionRelativeToContentHeight(factor, offset));
        }

        public void PositionRelativeToContentWidth(double factor, double offset)
        {
            Add(new PositionRelativeToContentWidth(factor, offset));
        }

        public void SizeRelativeToAdornerDesiredHeight(double factor, double offset)
        {
            // Height term from the adorner's desired height; the rule itself does not scale it,
            // ComputePlacement may do so afterwards.
            Add(new SizeRelativeToAdornerDesiredHeight(factor, offset));
        }

        public void SizeRelativeToAdornerDesiredWidth(double factor, double offset)
        {
            Add(new SizeRelativeToAdornerDesiredWidth(factor, offset));
        }

        public void SizeRelativeToContentHeight(double factor, double offset)
        {
            // Height term from the content's RenderSize; this is one of only two rule types that
            // set a bind flag.
            Add(new SizeRelativeToContentHeight(factor, offset));
        }

        public void SizeRelativeToContentWidth(double factor, double offset)
        {
            Add(new SizeRelativeToContentWidth(factor, offset));
        }

        #endregion Metadata

        /// <summary>
        /// Sums every rule's terms into width, height, x and y, all starting at zero, so an empty
        /// collection yields a zero-size rect at relativePosition. relativeVisual is passed to each
        /// rule as its adornedElement, so content-relative rules measure relativeVisual. The method
        /// also sets element.RenderTransform whenever the computed width and height are both
        /// non-negative.
        /// </summary>
        internal AdornerPlacementResult ComputePlacement(Point relativePosition, FrameworkElement relativeVisual, FrameworkElement element, double scale
            , AdornerStretch verticalStretch, AdornerStretch horizontalStretch)
        {
            double width = 0;
            double height = 0;
            double x = 0;
            double y = 0;
            bool bindToWidth = false;
            bool bindToHeight = false;

            for (int i = 0; i < Count; i++)
            {
                // Only Width and Height are read from size terms; any other dimension in this
                // array falls through the switch and is ignored.
                AdornerPlacementValue[] sizeTerms =
                    this[i].GetSizeTerms(element, relativeVisual, verticalStretch, horizontalStretch, scale);
                for (int j = 0; j < sizeTerms.Length; j++)
                {
                    switch (sizeTerms[j].Term)
                    {
                        case AdornerPlacementDimension.Width:
                            width += sizeTerms[j].Contribution;
                            // Binding is sticky: one bound term anywhere sets the flag for the
                            // whole result, and later unbound terms never clear it.
                            if (sizeTerms[j].BindWidth)
                                bindToWidth = true;
                            break;

                        case AdornerPlacementDimension.Height:
                            height += sizeTerms[j].Contribution;
                            if (sizeTerms[j].BindHeight)
                                bindToHeight = true;
                            break;
                    }
                }

                // The same variable is reused for position terms; only Left, Right, Top and Bottom
                // count here.
                sizeTerms =
                    this[i].GetPositionTerms(element, relativeVisual, verticalStretch, horizontalStretch, scale);
                for (int j = 0; j < sizeTerms.Length; j++)
                {
                    switch (sizeTerms[j].Term)
                    {
                        case AdornerPlacementDimension.Left:
                            x += sizeTerms[j].Contribution;
                            if (sizeTerms[j].BindWidth)
                                bindToWidth = true;
                            break;

                        case AdornerPlacementDimension.Right:
                            // Right terms are measured from the scaled far edge of relativeVisual,
                            // which must therefore be non-null when such a term occurs. Example:
                            // ActualWidth 100, scale 2, contribution -10 adds 190 to x.
                            x += relativeVisual.ActualWidth * scale + sizeTerms[j].Contribution;
                            if (sizeTerms[j].BindWidth)
                                bindToWidth = true;
                            break;

                        case AdornerPlacementDimension.Top:
                            y += sizeTerms[j].Contribution;
                            if (sizeTerms[j].BindHeight)
                                bindToHeight = true;
                            break;

                        case AdornerPlacementDimension.Bottom:
                            y += relativeVisual.ActualHeight * scale + sizeTerms[j].Contribution;
                            if (sizeTerms[j].BindHeight)
                                bindToHeight = true;
                            break;
                    }
                }
            }
            
            Rect bounds;
            // A negative summed width or height collapses the rect to zero size at the computed
            // origin, and in that branch the render transform is left as it was.
            if ((width >= 0) && (height >= 0))
            {
                // For scale other than 1, each axis is handled in one of two ways. With Scale
                // stretch, the ScaleTransform scales the element and the rect keeps its unscaled
                // size. Otherwise the rect size is multiplied and that axis of the transform stays
                // at 1. Example: width 50, scale 2 gives ScaleX 2 with width 50, or width 100 with
                // ScaleX 1.
                if (scale != 1)
                {
                    ScaleTransform transform = new ScaleTransform();
                    if(horizontalStretch.Equals(AdornerStretch.Scale))
                    {
                        transform.ScaleX = scale;
                    }
                    else
                    {
                        width= width*scale;
                    }

                    if(verticalStretch.Equals(AdornerStretch.Scale))
                    {
                        transform.ScaleY = scale;
                    }
                    else
                    {
                        height *= scale;  
                    }
                    // A new transform is assigned on every call, replacing whatever
                    // RenderTransform the element had.
                    element.RenderTransform = transform;
                }
                else
                {
                    // At scale 1 any earlier transform is cleared, so a scale from a previous
                    // placement does not linger.
                    element.RenderTransform = null;
                }
                // Position sums are offsets from relativePosition; relativePosition (20,30) with x
                // -5 and y 0 gives origin (15,30).
                bounds = new Rect(relativePosition.X + x, relativePosition.Y + y, width, height);
            }
            else
                bounds = new Rect(relativePosition.X + x, relativePosition.Y + y, 0, 0);

            return new AdornerPlacementResult(bounds, bindToWidth, bindToHeight);
        }

        /// <summary>
        /// Returns a new collection and leaves this one unchanged. Content-relative position rules
        /// become adorner-relative ones with negated factor and offset, and the reverse also
        /// applies. Size rules, and position rules on an axis not being mirrored, are copied as the
        /// same instances. Example on X: ContentWidth(1,4) becomes AdornerWidth(-1,-4).
        /// </summary>
        internal AdornerPlacementCollection GetSimetricPlacement(bool simetricOnX, bool simetricOnY)
        {
            AdornerPlacementCollection collection = new AdornerPlacementCollection();
            foreach (IAdornerPlacement placement in this)
            {

                Type placementType = placement.GetType();
                // GetType equality matches only these exact classes, so a derived placement type
                // would be copied unchanged.
                if (placementType == typeof(PositionRelativeToContentWidth) && simetricOnX)
                {
                    // Negating a zero factor would still give zero, so that case needs a different
                    // rebuild.
                    if (placement.Factor != 0)
                    {
                        collection.Add(new PositionRelativeToAdornerWidth(-placement.Factor, -placement.Offset));
                    }
                    else
                    {
                        // A zero-factor rule is rebuilt as minus the adorner width plus the full
                        // content width. ContentWidth(0,5) becomes left = W - adornerWidth - 5, so
                        // the adorner's right edge lands 5 inside the content's right edge at
                        // scale 1.
                        collection.Add(new PositionRelativeToAdornerWidth(-1, -placement.Offset));
                        collection.Add(new PositionRelativeToContentWidth(1, 0));
                    }
                }
                else if (placementType == typeof (PositionRelativeToAdornerWidth) && simetricOnX)
                {
                    // AdornerWidth(f,o) becomes ContentWidth(-f,-o); AdornerWidth(-1,0), which
                    // sits just left of the origin, turns into ContentWidth(1,0), which starts at
                    // the content's right edge.
                    collection.Add(new PositionRelativeToContentWidth(-placement.Factor, -placement.Offset));
                }
                else if (placementType == typeof(PositionRelativeToContentHeight) && simetricOnY)
                {
                    if (placement.Factor != 0)
                    {
                        collection.Add(new PositionRelativeToAdornerHeight(-placement.Factor, -placement.Offset));
                    }
                    else
                    {
                        collection.Add(new PositionRelativeToAdornerHeight(-1, -placement.Offset));
                        collection.Add(new PositionRelativeToContentHeight(1, 0));
                    }
                }
                else if (placementType == typeof(PositionRelativeToAdornerHeight) && simetricOnY)
                {
                    collection.Add(new PositionRelativeToContentHeight(-placement.Factor, -placement.Offset));
                }
                else
                {
                    collection.Add(placement);
                }
            }
            // Missing values will be added in order to have
            // correct placements according to the thumbs
            if(simetricOnX)
            {
                // The check runs on the new collection after the loop, so an adorner-width term
                // produced by the loop counts. Otherwise the added pair gives left = W -
                // adornerWidth, aligning the adorner's right edge with the content's right edge.
                if(!collection.Any(placement => placement.GetType() == typeof(PositionRelativeToAdornerWidth)))
                {
                    collection.Add(new PositionRelativeToAdornerWidth(-1,0));
                    collection.Add(new PositionRelativeToContentWidth(1, 0));
                }
            }
            if(simetricOnY)
            {
                // Same as the X case: when no adorner-height term exists, top becomes H -
                // adornerHeight, so the adorner's bottom edge sits on the content's bottom edge.
                if (!collection.Any(placement => placement.GetType() == typeof(PositionRelativeToAdornerHeight)))
                {
                    collection.Add(new PositionRelativeToAdornerHeight(-1, 0));
                    collection.Add(new PositionRelativeToContentHeight(1, 0));
                }
            }
            return collection;
        }
    }

    /// <summary>
    /// One additive term that names the dimension it feeds, its amount, and whether it binds the
    /// result's width or height.
    /// </summary>
    public struct AdornerPlacementValue
    {
        /// <summary>
        /// Shared zero-length array returned by rules with nothing to contribute; callers just
        /// iterate it, and nothing in this document writes to it.
        /// </summary>
        public static readonly AdornerPlacementValue[] Empty = new AdornerPlacementValue[0];
        
        private readonly AdornerPlacementDimension _term;
        private readonly double _contribution;
        private readonly bool _bindWidth;
        private readonly bool _bindHeight;

        /// <summary>
        /// Unbound term; in this file only the two content-size rules use the four-argument form to
        /// set a bind flag.
        /// </summary>
        public AdornerPlacementValue(AdornerPlacementDimension term, double contribution)
            : this(term, contribution, false, false)
        {
        }

        public AdornerPlacementValue(AdornerPlacementDimension term, double contribution, bool bindWidth, bool bindHeight)
        {
            _term = term;
            _contribution = contribution;
            _bindWidth = bindWidth;
            _bindHeight = bindHeight;
        }

        public AdornerPlacementDimension Term
        {
            get { return _term; }
        }

        public double Contribution
        {
            get { return _contribution; }
        }

        public bool BindWidth
        {
            get { return _bindWidth; }
        }

        public bool BindHeight
        {
            get { return _bindHeight; }
        }
    }

    /// <summary>
    /// Vertical position rule measured in the adorner's own desired height; it never contributes
    /// size terms.
    /// </summary>
    internal class PositionRelativeToAdornerHeight : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public PositionRelativeToAdornerHeight(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        /// <summary>
        /// A null element yields no term. The value is multiplied by scale only under Scale
        /// vertical stretch; factor -1, offset -4, desired height 20 and scale 2 give -48 with
        /// Scale stretch and -24 otherwise.
        /// </summary>
        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            if (element != null)
            {
                // DesiredSize stays zero until the element has been measured, so before that the
                // term is just the offset.
                var offsetY = _factor * element.DesiredSize.Height + _offset;
                if (verticalStretch.Equals(AdornerStretch.Scale))
                {
                    offsetY *= scale;
                }

                return new AdornerPlacementValue[]
                {
                    new AdornerPlacementValue(AdornerPlacementDimension.Top, offsetY)
                };
            }
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }
    }

    /// <summary>
    /// Horizontal counterpart of PositionRelativeToAdornerHeight, emitting a Left term from the
    /// desired width.
    /// </summary>
    internal class PositionRelativeToAdornerWidth : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public PositionRelativeToAdornerWidth(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        /// <summary>
        /// Scaled only when horizontal stretch is Scale; a null element yields no term.
        /// </summary>
        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            if (element != null)
            {
                var value = _factor * element.DesiredSize.Width + _offset;
                if (horizontalStretch.Equals(AdornerStretch.Scale))
                {
                    value *= scale;
                }
                return new AdornerPlacementValue[]
                {
                    new AdornerPlacementValue(AdornerPlacementDimension.Left, value)
                };
            }
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }
    }

    /// <summary>
    /// Vertical position rule measured in the content's ActualHeight. Unlike the adorner-relative
    /// rules, scale always applies, to the offset as well as the factor part.
    /// </summary>
    internal class PositionRelativeToContentHeight : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public PositionRelativeToContentHeight(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            if (adornedElement != null)
            {
                // Example: offset 2, factor 1, ActualHeight 50 and scale 2 give a Top contribution
                // of 104.
                double offsetY = (_offset + _factor * adornedElement.ActualHeight) * scale;
                return new AdornerPlacementValue[] { new AdornerPlacementValue(AdornerPlacementDimension.Top, offsetY) };
            }
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }
    }

    /// <summary>
    /// Horizontal counterpart using the content's ActualWidth, with scale likewise applied to the
    /// whole sum.
    /// </summary>
    internal class PositionRelativeToContentWidth : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public PositionRelativeToContentWidth(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            if (adornedElement != null)
            {
                // Example: offset 0, factor 1, ActualWidth 80 and scale 1 give 80, the content's
                // right edge.
                double offsetX = (_offset + _factor * adornedElement.ActualWidth) * scale;
                return new AdornerPlacementValue[]
                {
                    new AdornerPlacementValue(AdornerPlacementDimension.Left, offsetX)
                };
            }
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }
    }

    /// <summary>
    /// Height taken from the adorner's desired height; it sets no bind flag, and any scaling
    /// happens later in ComputePlacement.
    /// </summary>
    internal class SizeRelativeToAdornerDesiredHeight : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public SizeRelativeToAdornerDesiredHeight(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            // This always returns the desired element height, not the size with scale.
            if (element != null)
            {
                // Example: desired height 30, factor 1, offset 4 give a Height contribution of 34.
                return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Height, (element.DesiredSize.Height * _factor) + _offset) };
            }
            return AdornerPlacementValue.Empty;
        }
    }

    /// <summary>
    /// Width taken from the adorner's desired width, unbound; ComputePlacement scales it only when
    /// horizontal stretch is not Scale.
    /// </summary>
    internal class SizeRelativeToAdornerDesiredWidth : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public SizeRelativeToAdornerDesiredWidth(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            if (element != null)
            {
                return new[] { new AdornerPlacementValue(AdornerPlacementDimension.Width, element.DesiredSize.Width * _factor + _offset) };
            }
            return AdornerPlacementValue.Empty;
        }
    }

    /// <summary>
    /// Uses RenderSize rather than ActualHeight, and is the only height rule whose term sets
    /// BindHeight.
    /// </summary>
    internal class SizeRelativeToContentHeight : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public SizeRelativeToContentHeight(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            if (adornedElement != null)
            {
                // Example: RenderSize.Height 40, factor 1, offset 6 give 46, and the result's
                // BindHeight becomes true.
                return new AdornerPlacementValue[] { new AdornerPlacementValue(AdornerPlacementDimension.Height, adornedElement.RenderSize.Height * _factor + _offset, false, true) };
            }
            return AdornerPlacementValue.Empty;
        }
    }

    /// <summary>
    /// Width counterpart from RenderSize; its term is the only one that sets BindWidth.
    /// </summary>
    internal class SizeRelativeToContentWidth : IAdornerPlacement
    {
        private readonly double _factor;
        private readonly double _offset;

        public double Factor
        {
            get { return _factor; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public SizeRelativeToContentWidth(double factor, double offset)
        {
            _factor = factor;
            _offset = offset;
        }

        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }

        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, AdornerStretch verticalStretch, AdornerStretch horizontalStretch, double scale)
        {
            if (adornedElement != null)
            {
                // A null adornedElement yields no term, so neither the width sum nor BindWidth
                // changes.
                return new AdornerPlacementValue[] { new AdornerPlacementValue(AdornerPlacementDimension.Width, adornedElement.RenderSize.Width * _factor + _offset, true, false) };
            }
            return AdornerPlacementValue.Empty;
        }
    }
}
