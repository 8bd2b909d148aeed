/*
 * Walks a report as a Visitor and gathers the fonts, images and metafiles marked for embedding
 * into one ResourceCollection, each wrapped in a Resource built from its stream. Element overrides
 * reach these through styles, brushes and direct font or image properties, all funnelling into
 * ProcessStyle, ProcessBrush and the three Add helpers. Those helpers skip anything whose
 * Preferences.Embed is false and anything already registered. Three dictionaries remember the
 * Resource built for each font key, image or metafile. GetResource reads them back after the
 * traversal, returning null for items that were not embedded or not visited.
 */
namespace Infragistics.Documents.Reports.Report.Collectors
{
  using System;
  using System.IO;
  using System.Collections.Generic;

  using Infragistics.Documents.Reports.Report;
  using Infragistics.Documents.Reports.Report.Section;
  using Infragistics.Documents.Reports.Report.Text;
  using Infragistics.Documents.Reports.Report.Text.Atoms;
  using Infragistics.Documents.Reports.Report.Table;
  using Infragistics.Documents.Reports.Report.Grid;
  using Infragistics.Documents.Reports.Report.Flow;
  using Infragistics.Documents.Reports.Report.List;
  using Infragistics.Documents.Reports.Report.Tree;
  using Infragistics.Documents.Reports.Report.TOC;
  using Infragistics.Documents.Reports.Report.Index;
  using Infragistics.Documents.Reports.Graphics;
  using Infragistics.Documents.Reports.Report.Shapes;
  using Infragistics.Documents.Reports.Report.QuickText;
  using Infragistics.Documents.Reports.Report.QuickList;
  using Infragistics.Documents.Reports.Report.QuickTable;

  using Image = Infragistics.Documents.Reports.Graphics.Image;
  using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;

  internal class ResourceCollector : Visitor
  {
    #region Members
    private ResourceCollection _resources;
    /// <summary>
    /// Fonts are keyed by name and style rather than by the Font object, so two Font instances that
    /// agree on both share one resource.
    /// </summary>
    private Dictionary<ShortFontHashKey, Resource> _fonts;
    private Dictionary<Image, Resource> _images;
    private Dictionary<Metafile, Resource> _metafiles;
    #endregion Members

    #region Constructors
    public ResourceCollector()
    {
      _resources = new ResourceCollection();
      _fonts = new Dictionary<ShortFontHashKey, Resource>(25);
      _images = new Dictionary<Image, Resource>(25);
      _metafiles = new Dictionary<Metafile, Resource>(25);
    }
    #endregion Constructors

    #region Properties
    public ResourceCollection Resources { get { return _resources; } }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Report-level fonts, images and brushes are registered here, so they are collected even when
    /// no element visited later uses them.
    /// </summary>
    public override void Process(Report report)
    {
      foreach (Font font in report.Fonts)
      {
        AddFont(font);
      }

      foreach (Image image in report.Images)
      {
        AddImage(image);
      }

      foreach (Brush brush in report.Brushes)
      {
        ProcessBrush(brush);
      }
    }

    public override void Process(Section section)
    {
      if (section.PageNumbering != null)
        ProcessStyle(section.PageNumbering.Style);

      if (section.LineNumbering != null)
        ProcessStyle(section.LineNumbering.Style);
    }

    public override void Process(Text text)
    {
      Style styleTxt = text.StyleResolved;

      ProcessStyle(styleTxt);

      if (text.LineNumbering != null)
        ProcessStyle(text.LineNumbering.Style);

      if (text.FirstLetter != null)
        ProcessStyle(text.FirstLetter.Style);

      // Atom styles are compared by reference with the last style handled, so a run of atoms
      // sharing one Style object is processed once. For example, with resolved style A and atoms
      // styled A, A, B, A, ProcessStyle runs for B and then A again, and the Add helpers drop the
      // repeat.
      foreach (var atom in text.Atoms)
      {
        if (!object.ReferenceEquals(styleTxt, atom.Style))
        {
          styleTxt = atom.Style;
          ProcessStyle(styleTxt);
        }
      }
    }

    public override void Process(Infragistics.Documents.Reports.Report.Image image)
    {
      AddImage(image.Value);
    }

    public override void Process(Infragistics.Documents.Reports.Report.Metafile metafile)
    {
      AddMetafile(metafile.Value);
    }

    public override void Process(List list)
    {
      ProcessStyle(list.Bullets.Style);
    }

    public override void Process(QuickText text)
    {
      AddFont(text.Font);
      ProcessBrush(text.Brush);
    }

    public override void Process(QuickList list)
    {
      AddFont(list.Font);
      ProcessBrush(list.Brush);
    }

    public override void Process(Infragistics.Documents.Reports.Report.QuickTable.TextCell cell)
    {
      AddFont(cell.Font);
      ProcessBrush(cell.Brush);
    }

    public override void Process(Infragistics.Documents.Reports.Report.QuickTable.ImageCell cell)
    {
      AddImage(cell.Image);
    }

    public override void Process(Shapes.Label label)
    {
      AddFont(label.Font);
      ProcessBrush(label.Brush);
    }

    public override void Process(Shapes.Polygon polygon)
    {
      ProcessBrush(polygon.Brush);
    }

    public override void Process(Shapes.Rectangle rectangle)
    {
      ProcessBrush(rectangle.Brush);
    }

    public override void Process(Shapes.Ellipse ellipse)
    {
      ProcessBrush(ellipse.Brush);
    }

    public override void Process(Shapes.Pie pie)
    {
      ProcessBrush(pie.Brush);
    }

    public override void Process(Shapes.Path path)
    {
      ProcessBrush(path.Brush);
    }

    public override void Process(TOC toc)
    {
      foreach (Level level in toc.Levels)
      {
        ProcessStyle(level.Style);
      }
    }

    public override void Process(Index index)
    {
      ProcessStyle(index.Alphabet.Style);

      foreach (IndexLevel il in index.Levels)
      {
        ProcessStyle(il.Style);  
      }
    }

    private void AddFont(Font font)
    {
      // Non-embedded fonts are never stored, so GetResource later returns null for them.
      if (font.Preferences.Embed)
      {
        ShortFontHashKey key = new ShortFontHashKey(font.Name, font.Style);

        if (!_fonts.ContainsKey(key))
        {
          // The id is the number of fonts stored before this one plus one, so fonts are numbered
          // 1, 2, 3 separately from images and metafiles, though all three kinds share _resources.
          // ToStream runs only for a new key.
          Resource resource = new Resource(ResourceType.Font, _fonts.Count + 1, font.ToStream());
          _resources.Add(resource);
          _fonts.Add(key, resource);
        }       
      }
    }

    private void AddImage(Image image)
    {
      if (image.Preferences.Embed)
      {
        // Images are keyed by the Image object, using the dictionary's default equality for Image.
        if (!_images.ContainsKey(image))
        {
          Resource resource = new Resource(ResourceType.Image, 
                                           _images.Count + 1, 
                                           image.ToStream());

          _resources.Add(resource);
          _images.Add(image, resource);
        }
      }
    }

    private void AddMetafile(Metafile metafile)
    {
      if (metafile.Preferences.Embed)
      {
        if (!_metafiles.ContainsKey(metafile))
        {
          Resource resource = new Resource(ResourceType.Metafile,
                                           _metafiles.Count + 1,
                                           metafile.ToStream());

          _resources.Add(resource);
          _metafiles.Add(metafile, resource);
        }
      }
    }

    private void ProcessBrush(Brush brush)
    {
      // Only texture brushes refer to an image; every other brush type falls through the switch
      // and contributes nothing.
      switch (brush.Type)
      {
        case BrushType.Texture: 
          AddImage(((TextureBrush)brush).Image);
          break;
          
        case BrushType.TextureDirect:
          AddImage(((TextureDirectBrush)brush).Image);
          break;
      }
    }

    /// <summary>
    /// A style contributes its font and any texture image of its brush.
    /// </summary>
    private void ProcessStyle(Style style)
    {
      AddFont(style.Font);
      ProcessBrush(style.Brush);
    }

    /// <summary>
    /// Rebuilds the same name-and-style key as AddFont, so any Font with a matching name and style
    /// finds the stored resource even if it is a different instance.
    /// </summary>
    public Resource GetResource(Font font)
    {
      ShortFontHashKey key = new ShortFontHashKey(font.Name, font.Style);

      if (_fonts.ContainsKey(key))
        return _fonts[key];
      return null;
    }

    public Resource GetResource(Image image)
    {
      if (_images.ContainsKey(image))
        return _images[image];
      return null;
    }

    public Resource GetResource(Metafile metafile)
    {
      if (_metafiles.ContainsKey(metafile))
        return _metafiles[metafile];
      return null;
    }
    #endregion Methods
  }
}
