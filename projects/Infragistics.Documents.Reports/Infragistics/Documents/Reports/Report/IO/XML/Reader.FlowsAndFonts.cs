using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Shapes;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.PDF;
#if!WPF
using System.Windows.Media;
#else
#endif
using Infragistics.Documents.Reports.Report.Preferences.PDF;


namespace Infragistics.Documents.Reports.Report.IO.XML {
	using Image = Infragistics.Documents.Reports.Graphics.Image;
	using Metafile = Infragistics.Documents.Reports.Graphics.Metafile;
    internal partial class Reader {

		#region Methods

		#region Private

		private void LoadCorners( string category, string path, PropertyCollection properties ) {
			category += ".";

			LoadCorner( category + "TopLeft", path, properties );
			LoadCorner( category + "TopRight", path, properties );
			LoadCorner( category + "BottomLeft", path, properties );
			LoadCorner( category + "BottomRight", path, properties );

			if(path.Length > 0) path += ".";

			LoadCorner( category + "TopLeft", properties, Converter.Split( GetAttribute( path + "TopLeft", null ) ) );
			LoadCorner( category + "TopLeft", path + "TopLeft", properties );

			LoadCorner( category + "TopRight", properties, Converter.Split( GetAttribute( path + "TopRight", null ) ) );
			LoadCorner( category + "TopRight", path + "TopRight", properties );

			LoadCorner( category + "BottomLeft", properties, Converter.Split( GetAttribute( path + "BottomLeft", null ) ) );
			LoadCorner( category + "BottomLeft", path + "BottomLeft", properties );

			LoadCorner( category + "BottomRight", properties, Converter.Split( GetAttribute( path + "BottomRight", null ) ) );
			LoadCorner( category + "BottomRight", path + "BottomRight", properties );

			if(!_reader.IsEmptyElement && path.Length == 0)
				while(Next()) {
					if(_cornersSymbols.ContainsKey( _reader.Name )) {
						short symbol = _cornersSymbols[_reader.Name];

						switch(_reader.NodeType) {
							case XmlNodeType.Element: {
								switch(symbol) {
									case 2: LoadCorner( category + "TopLeft", path, properties ); break;
									case 3: LoadCorner( category + "TopRight", path, properties ); break;
									case 4: LoadCorner( category + "BottomLeft", path, properties ); break;
									case 5: LoadCorner( category + "BottomRight", path, properties ); break;
								}
							}
							break;

							case XmlNodeType.EndElement: {
								if(symbol == 1)
									return;
							}
							break;
						}
					}
				}

		}

		private void LoadDecoration( IDecoration decoration ) {
			decoration.Rear = GetAttribute( "Rear", false );
			decoration.MasterRange = (MasterRange)Enum.Parse(typeof(MasterRange), GetAttribute("MasterRange", "All"), false);

			if(_reader.IsEmptyElement) return;

			while(Next()) {
				if(_decorationSymbols.ContainsKey( _reader.Name )) {
					short symbol = _decorationSymbols[_reader.Name];

					switch(_reader.NodeType) {
						case XmlNodeType.Element: {
							switch(symbol) {
								case 2: LoadRange( decoration.AddRange() ); break;
								case 3: LoadText( decoration.AddText( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								#region Image
								case 4: {
									string source = GetAttribute( "Source", null );
									ImageConverter converter = LoadImageConverter( Converter.Split( GetAttribute( "Converter", null ) ) );
									ImageCompressor compressor = LoadImageCompressor( Converter.Split( GetAttribute( "Compressor", null ) ) );
									
									Image image = GetImage( source, converter, compressor );
									LoadImage( decoration.AddImage( image,
												GetAttribute( "Left", 0.0F ),
												GetAttribute( "Top", 0.0F ),
												GetAttribute( "Angle", 0.0F ) ) );
									break;
								}
								#endregion // Image
								case 5: LoadMetafile( decoration.AddMetafile( GetMetafile( GetAttribute( "Source", null ) ), GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 6: LoadRule( decoration.AddRule( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 7: LoadGroup( decoration.AddGroup( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 8: LoadBand( decoration.AddBand( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 9: LoadTable( decoration.AddTable( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 10: LoadGrid( decoration.AddGrid( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 11: LoadFlow( decoration.AddFlow( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 12: LoadList( decoration.AddList( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 13: LoadTree( decoration.AddTree( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 14: LoadSite( decoration.AddSite( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
								case 15: LoadLabel( decoration.Shapes.AddLabel() ); break;
								case 16: LoadLine( decoration.Shapes.AddLine() ); break;
								case 17: LoadPolyline( decoration.Shapes.AddPolyline() ); break;
								case 18: LoadPolygon( decoration.Shapes.AddPolygon() ); break;
								case 19: LoadRectangle( decoration.Shapes.AddRectangle() ); break;
								case 20: LoadEllipse( decoration.Shapes.AddEllipse() ); break;
								case 21: LoadArc( decoration.Shapes.AddArc() ); break;
								case 22: LoadPie( decoration.Shapes.AddPie() ); break;
								case 23: LoadPath( decoration.Shapes.AddPath() ); break;
								case 24: LoadCanvas( decoration.AddCanvas( GetAttribute( "Left", 0.0f ), GetAttribute( "Top", 0.0f ), GetAttribute( "Angle", 0.0f ) ) ); break;
							}
						}
						break;

						case XmlNodeType.EndElement: {
							if(symbol == 1)
								return;
						}
						break;
					}
				}
			}
		}

		private void LoadEllipse( IEllipse ellipse ) {
			ellipse.X = GetAttribute( "X", 0.0f );
			ellipse.Y = GetAttribute( "Y", 0.0f );
			ellipse.Width = GetAttribute( "Width", 0.0f );
			ellipse.Height = GetAttribute( "Height", 0.0f );
			ellipse.Angle = GetAttribute( "Angle", 0.0f );

			PropertyCollection properties = new PropertyCollection();

			LoadPen( "Pen", properties, Converter.Split( GetAttribute( "Pen", null ) ) );
			LoadPen( "Pen", "Pen", properties );

			LoadBrush( "Brush", properties, Converter.Split( GetAttribute( "Brush", null ) ) );
			LoadBrush( "Brush", "Brush", properties );

			if(!_reader.IsEmptyElement) {
				bool isRoot = true;

				while(isRoot) {
					if(!Next()) return;

					if(_ellipseSymbols.ContainsKey( _reader.Name )) {
						short symbol = _ellipseSymbols[_reader.Name];

						switch(_reader.NodeType) {
							case XmlNodeType.Element: {
								switch(symbol) {
									case 2: LoadPen( "Pen", "", properties ); break;
									case 3: LoadBrush( "Brush", "", properties ); break;
								}
							}
							break;

							case XmlNodeType.EndElement: {
								if(symbol == 1) isRoot = false;
							}
							break;
						}
					}
				}
			}

			ellipse.Pen = GetPen( "Pen", properties );
			ellipse.Brush = GetBrush( "Brush", properties );
		}

		private void LoadEncryptor( IEncryptor encryptor ) {
			if(_reader.IsEmptyElement) return;

			encryptor.Cipher = (CipherType)Enum.Parse(typeof(CipherType), GetAttribute("Cipher", "Default"), false);

			while(Next()) {
				if(_encryptorSymbols.ContainsKey( _reader.Name )) {
					short symbol = _encryptorSymbols[_reader.Name];

					switch(_reader.NodeType) {
						case XmlNodeType.Element: {
							switch(symbol) {
								case 2: LoadPassword( encryptor.Password ); break;
								case 3: LoadPermissions( encryptor.Permissions ); break;
							}
						}
						break;

						case XmlNodeType.EndElement: {
							if(symbol == 1) return;
						}
						break;
					}
				}
			}
		}

		private void LoadFlow( IFlow flow ) {
			string pattern = GetAttribute( "Pattern", null );
			if(pattern != null && _flowPatterns.ContainsKey( pattern )) flow.ApplyPattern( _flowPatterns[pattern] );

			flow.Width = LoadWidth( flow.Width );
			flow.Height = LoadHeight( flow.Height );
			flow.KeepSolid = GetAttribute( "KeepSolid", flow.KeepSolid );

			PropertyCollection properties = new PropertyCollection();

			LoadAlignment( "Alignment", properties, Converter.Split( GetAttribute( "Alignment", null ) ) );
			LoadAlignment( "Alignment", "Alignment", properties );

			if(ContainsAttribute( "Borders", "Default" ))
				flow.Borders = new Borders();
			else
				LoadBorders( "Borders", properties, Converter.Split( GetAttribute( "Borders", null ) ) );

			if(!ContainsAttribute( "Margins", "Default" )) LoadMargins( "Margins", properties, Converter.Split( GetAttribute( "Margins", null ) ) );
			if(!ContainsAttribute( "Paddings", "Default" )) LoadPaddings( "Paddings", properties, Converter.Split( GetAttribute( "Paddings", null ) ) );
			if(!ContainsAttribute( "Background", "Default" )) LoadBackground( "Background", properties, Converter.Split( GetAttribute( "Background", null ) ) );

			LoadBorders( "Borders", "Borders", properties );
			LoadMargins( "Margins", "Margins", properties );
			LoadPaddings( "Paddings", "Paddings", properties );
			LoadBackground( "Background", "Background", properties );

			if(!_reader.IsEmptyElement) {
				bool isRoot = true;

				while(isRoot) {
					if(!Next()) return;

					if(_flowSymbols.ContainsKey( _reader.Name )) {
						short symbol = _flowSymbols[_reader.Name];

						switch(_reader.NodeType) {
							case XmlNodeType.Element: {
								switch(symbol) {
									case 1: LoadFlow( flow.AddFlow() ); break;
									case 2: LoadAlignment( "Alignment", "", properties ); break;
									case 3: LoadBorders( "Borders", "", properties ); break;
									case 4: LoadMargins( "Margins", "", properties ); break;
									case 5: LoadPaddings( "Paddings", "", properties ); break;
									case 6: LoadBackground( "Background", "", properties ); break;
									case 7: LoadFlowColumn( flow.AddColumn() ); break;
									case 8: flow.AddColumnBreak(); break;
									case 9: flow.AddRowBreak(); break;
									case 10: LoadQuickText( flow.AddQuickText( GetAttribute( "Content", null ) ) ); break;
									#region Image
									case 11:{
										string source = GetAttribute( "Source", null );
										ImageConverter converter = LoadImageConverter( Converter.Split( GetAttribute( "Converter", null ) ) );
										ImageCompressor compressor = LoadImageCompressor( Converter.Split( GetAttribute( "Compressor", null ) ) );
										
										Image image = GetImage( source, converter, compressor );
										LoadQuickImage( flow.AddQuickImage( image ) );
										break;
									}
									#endregion // Image
									
									case 12: LoadQuickList( flow.AddQuickList() ); break;
									case 13: LoadQuickTable( flow.AddQuickTable() ); break;
									case 14: LoadText( flow.AddText() ); break;
									case 15: {
										string source = GetAttribute( "Source", null );
										ImageConverter converter = LoadImageConverter( Converter.Split( GetAttribute( "Converter", null ) ) );
										ImageCompressor compressor = LoadImageCompressor( Converter.Split( GetAttribute( "Compressor", null ) ) );
										
										Image image = GetImage( source, converter, compressor );
										LoadImage( flow.AddImage( image ) );
										break;
									}
									case 16: LoadMetafile( flow.AddMetafile( GetMetafile( GetAttribute( "Source", null ) ) ) ); break;
									case 17: LoadRule( flow.AddRule() ); break;
									case 18: LoadGap( flow.AddGap() ); break;
									case 19: LoadGroup( flow.AddGroup() ); break;
									case 20: LoadChain( flow.AddChain() ); break;
									case 21: LoadBand( flow.AddBand() ); break;
									case 22: LoadTable( flow.AddTable() ); break;
									case 23: LoadGrid( flow.AddGrid() ); break;
									case 24: LoadList( flow.AddList() ); break;
									case 25: LoadTree( flow.AddTree() ); break;
									case 26: LoadSite( flow.AddSite() ); break;
									case 27: LoadCanvas( flow.AddCanvas() ); break;
									case 28: LoadRotator( flow.AddRotator() ); break;
									case 29: LoadContainer( flow.AddContainer( GetAttribute( "Name", null ) ) ); break;
									case 30: LoadCondition( flow.AddCondition( _containers[GetAttribute( "Container", null )], GetAttribute( "Fit", false ) ) ); break;
									case 31: LoadStretcher( flow.AddStretcher() ); break;
									case 32: flow.AddDummy(); break;
									case 33: flow.AddPageBreak(); break;
									case 34: LoadTOC( flow.AddTOC() ); break;
									case 35: LoadIndex( flow.AddIndex() ); break;
								}
							}
							break;

							case XmlNodeType.EndElement: {
								if(symbol == 1) isRoot = false;
							}
							break;
						}
					}
				}
			}

			ContentAlignment alignment = GetContentAlignment( "Alignment", properties );
			Borders borders = GetBorders( "Borders", properties );
			Margins margins = GetMargins( "Margins", properties );
			Paddings paddings = GetPaddings( "Paddings", properties );
			Background background = GetBackground( "Background", properties );

			if(alignment != null) flow.Alignment = alignment;
			if(borders != null) flow.Borders = borders;
			if(margins != null) flow.Margins = margins;
			if(paddings != null) flow.Paddings = paddings;
			if(background != null) flow.Background = background;
		}

		private void LoadFlowColumn( IFlowColumn column ) {
			column.Width = LoadWidth( column.Width );

			PropertyCollection properties = new PropertyCollection();

			LoadAlignment( "Alignment", properties, Converter.Split( GetAttribute( "Alignment", null ) ) );
			LoadAlignment( "Alignment", "Alignment", properties );

			if(!ContainsAttribute( "Borders", "Default" )) LoadBorders( "Borders", properties, Converter.Split( GetAttribute( "Borders", null ) ) );
			if(!ContainsAttribute( "Margins", "Default" )) LoadMargins( "Margins", properties, Converter.Split( GetAttribute( "Margins", null ) ) );
			if(!ContainsAttribute( "Paddings", "Default" )) LoadPaddings( "Paddings", properties, Converter.Split( GetAttribute( "Paddings", null ) ) );
			if(!ContainsAttribute( "Background", "Default" )) LoadBackground( "Background", properties, Converter.Split( GetAttribute( "Background", null ) ) );

			LoadBorders( "Borders", "Borders", properties );
			LoadMargins( "Margins", "Margins", properties );
			LoadPaddings( "Paddings", "Paddings", properties );
			LoadBackground( "Background", "Background", properties );

			if(!_reader.IsEmptyElement) {
				bool isRoot = true;

				while(isRoot) {
					if(!Next()) return;

					if(_flowColumnSymbols.ContainsKey( _reader.Name )) {
						short symbol = _flowColumnSymbols[_reader.Name];

						switch(_reader.NodeType) {
							case XmlNodeType.Element: {
								switch(symbol) {
									case 2: LoadAlignment( "Alignment", "", properties ); break;
									case 3: LoadBorders( "Borders", "", properties ); break;
									case 4: LoadMargins( "Margins", "", properties ); break;
									case 5: LoadPaddings( "Paddings", "", properties ); break;
									case 6: LoadBackground( "Background", "", properties ); break;
								}
							}
							break;

							case XmlNodeType.EndElement: {
								if(symbol == 1) isRoot = false;
							}
							break;
						}
					}
				}
			}

			ContentAlignment alignment = GetContentAlignment( "Alignment", properties );
			Borders borders = GetBorders( "Borders", properties );
			Margins margins = GetMargins( "Margins", properties );
			Paddings paddings = GetPaddings( "Paddings", properties );
			Background background = GetBackground( "Background", properties );

			if(alignment != null) column.Alignment = alignment;
			if(borders != null) column.Borders = borders;
			if(margins != null) column.Margins = margins;
			if(paddings != null) column.Paddings = paddings;
			if(background != null) column.Background = background;
		}

		private void LoadFlowColumnPattern( ColumnPattern column ) {
            PropertyCollection properties = new PropertyCollection();

			LoadAlignment( "Alignment", properties, Converter.Split( GetAttribute( "Alignment", null ) ) );
			LoadAlignment( "Alignment", "Alignment", properties );

			LoadBorders( "Borders", properties, Converter.Split( GetAttribute( "Borders", null ) ) );
			LoadBorders( "Borders", "Borders", properties );

			LoadMargins( "Margins", properties, Converter.Split( GetAttribute( "Margins", null ) ) );
			LoadMargins( "Margins", "Margins", properties );

			LoadPaddings( "Paddings", properties, Converter.Split( GetAttribute( "Paddings", null ) ) );
			LoadPaddings( "Paddings", "Paddings", properties );

			LoadBackground( "Background", properties, Converter.Split( GetAttribute( "Background", null ) ) );
			LoadBackground( "Background", "Background", properties );

			if(!_reader.IsEmptyElement) {
				bool isRoot = true;

				while(isRoot) {
					if(!Next()) return;

					if(_flowColumnPatternSymbols.ContainsKey( _reader.Name )) {
						short symbol = _flowColumnPatternSymbols[_reader.Name];

						switch(_reader.NodeType) {
							case XmlNodeType.Element: {
								switch(symbol) {
									case 2: LoadAlignment( "Alignment", "", properties ); break;
									case 3: LoadBorders( "Borders", "", properties ); break;
									case 4: LoadMargins( "Margins", "", properties ); break;
									case 5: LoadPaddings( "Paddings", "", properties ); break;
									case 6: LoadBackground( "Background", "", properties ); break;
								}
							}
							break;

							case XmlNodeType.EndElement: {
								if(symbol == 1) isRoot = false;
							}
							break;
						}
					}
				}
			}

			ContentAlignment alignment = GetContentAlignment( "Alignment", properties );
			Borders borders = GetBorders( "Borders", properties );
			Margins margins = GetMargins( "Margins", properties );
			Paddings paddings = GetPaddings( "Paddings", properties );
			Background background = GetBackground( "Background", properties );

			if(alignment != null) column.Alignment = alignment;
			if(borders != null) column.Borders = borders;
			if(margins != null) column.Margins = margins;
			if(paddings != null) column.Paddings = paddings;
			if(background != null) column.Background = background;
		}

		private void LoadFlowPattern() {
			string id = GetAttribute( "Id", null );
			FlowPattern pattern = new FlowPattern();
			PropertyCollection properties = new PropertyCollection();

			LoadAlignment( "Alignment", properties, Converter.Split( GetAttribute( "Alignment", null ) ) );
			LoadAlignment( "Alignment", "Alignment", properties );

			LoadBorders( "Borders", properties, Converter.Split( GetAttribute( "Borders", null ) ) );
			LoadBorders( "Borders", "Borders", properties );

			LoadMargins( "Margins", properties, Converter.Split( GetAttribute( "Margins", null ) ) );
			LoadMargins( "Margins", "Margins", properties );

			LoadPaddings( "Paddings", properties, Converter.Split( GetAttribute( "Paddings", null ) ) );
			LoadPaddings( "Paddings", "Paddings", properties );

			LoadBackground( "Background", properties, Converter.Split( GetAttribute( "Background", null ) ) );
			LoadBackground( "Background", "Background", properties );

			if(!_reader.IsEmptyElement) {
				bool isRoot = true;

				while(isRoot) {
					if(!Next()) return;

					if(_flowPatternSymbols.ContainsKey( _reader.Name )) {
						short symbol = _flowPatternSymbols[_reader.Name];

						switch(_reader.NodeType) {
							case XmlNodeType.Element: {
								switch(symbol) {
									case 2: LoadAlignment( "Alignment", "", properties ); break;
									case 3: LoadBorders( "Borders", "", properties ); break;
									case 4: LoadMargins( "Margins", "", properties ); break;
									case 5: LoadPaddings( "Paddings", "", properties ); break;
									case 6: LoadBackground( "Background", "", properties ); break;
                                    case 7: LoadFlowColumnPattern( pattern.Column ); break;
								}
							}
							break;

							case XmlNodeType.EndElement: {
								if(symbol == 1) isRoot = false;
							}
							break;
						}
					}
				}
			}

			ContentAlignment alignment = GetContentAlignment( "Alignment", properties );
			Borders borders = GetBorders( "Borders", properties );
			Margins margins = GetMargins( "Margins", properties );
			Paddings paddings = GetPaddings( "Paddings", properties );
			Background background = GetBackground( "Background", properties );

            if(alignment != null) pattern.Alignment = alignment;
            if(borders != null) pattern.Borders = borders;
            if(margins != null) pattern.Margins = margins;
            if(paddings != null) pattern.Paddings = paddings;
            if(background != null) pattern.Background = background;

			_flowPatterns.Add( id, pattern );
		}

		private void LoadFont() {
			string id = GetAttribute( "Id", null );
			if(string.IsNullOrEmpty( id ) || _linkedFonts.ContainsKey( id )) throw new ArgumentException( "Id" );

            PropertyCollection properties = new PropertyCollection();
			LoadFont( "Font", "", properties );

			Reports.Graphics.Font font = GetFont( "Font", properties );
			if(font != null) _linkedFonts.Add( id, font );
		}

		private void LoadFont( string category, PropertyCollection properties, string[] values ) {
			if(values == null) return;

			int count = values.Length;
			if(count == 0) return;

			category += ".";

			string style = values[0];

			if(style[0] == '#') {
				string id = style.Substring( 1 );
                if (_linkedFonts.ContainsKey( id )) {
					properties.SetValue( category + "Id", id );
					return;
				}
			}

			properties.SetValue( category + "Name", style );
			if(count == 1) return;

			properties.SetValue( category + "Size", Converter.ToPoints( values[1] ) );

			for(int i = 2; i < count; i++) {
				properties.SetValue( category + values[i], true );
			}
		}

		private void LoadFont( string category, string path, PropertyCollection properties ) {
			category += ".";

			if(!properties.ContainsKey( category + "Id" )) {
                if (path.Length > 0) path += ".";

				string reference = GetAttribute( path + "Reference", null );

				if(reference != null) {
					string id = reference.Substring( 1 );
					if(_linkedFonts.ContainsKey( id )) properties.SetValue( category + "Id", id );
				} else {
					LoadFontStyle( category, properties, Converter.Split( GetAttribute( path + "Style", null ) ) );

					properties.SetValue( category + "Source", GetAttribute( path + "Source", properties.GetValue( category + "Source", (string)null ) ) );
					properties.SetValue( category + "Name", GetAttribute( path + "Name", properties.GetValue( category + "Name", "Arial" ) ) );
					properties.SetValue( category + "Size", GetAttribute( path + "Size", properties.GetValue( category + "Size", 12.0f ) ) );
					properties.SetValue( category + "Bold", GetAttribute( path + "Bold", properties.GetValue( category + "Bold", false ) ) );
					properties.SetValue( category + "Italic", GetAttribute( path + "Italic", properties.GetValue( category + "Italic", false ) ) );
					properties.SetValue( category + "Strikeout", GetAttribute( path + "Strikeout", properties.GetValue( category + "Strikeout", false ) ) );
					properties.SetValue( category + "DoubleStrikeout", GetAttribute( path + "DoubleStrikeout", properties.GetValue( category + "DoubleStrikeout", false ) ) );
					properties.SetValue( category + "Underline", GetAttribute( path + "Underline", properties.GetValue( category + "Underline", false ) ) );
					properties.SetValue( category + "DoubleUnderline", GetAttribute( path + "DoubleUnderline", properties.GetValue( category + "DoubleUnderline", false ) ) );
					properties.SetValue( category + "Subscript", GetAttribute( path + "Subscript", properties.GetValue( category + "Subscript", false ) ) );
					properties.SetValue( category + "Superscript", GetAttribute( path + "Superscript", properties.GetValue( category + "Superscript", false ) ) );
					properties.SetValue( category + "AllCaps", GetAttribute( path + "AllCaps", properties.GetValue( category + "AllCaps", false ) ) );
					properties.SetValue( category + "SmallCaps", GetAttribute( path + "SmallCaps", properties.GetValue( category + "SmallCaps", false ) ) );
					properties.SetValue( category + "Sealed", GetAttribute( path + "Sealed", properties.GetValue( category + "Sealed", false ) ) );

					if(ContainsAttribute( path + "Embed" )) properties.SetValue( category + "Embed", GetAttribute( path + "Embed", properties.GetValue( category + "Embed", false ) ) );
					if(ContainsAttribute( path + "Subset" )) properties.SetValue( category + "Subset", GetAttribute( path + "Subset", properties.GetValue( category + "Subset", false ) ) );
				}
			}
		}

		private void LoadFonts() {
			if(_reader.IsEmptyElement) return;

			while(Next()) {
				if(_fontsSymbols.ContainsKey( _reader.Name )) {
					short symbol = _fontsSymbols[_reader.Name];

					switch(_reader.NodeType) {
						case XmlNodeType.Element: {
							if(symbol == 2) LoadFont();
						}
						break;

						case XmlNodeType.EndElement: {
							if(symbol == 1) return;
						}
						break;
					}
				}
			}
		}

		private static void LoadFontStyle( string category, PropertyCollection properties, string[] values ) {
			if(values == null) return;

			foreach(string s in values) {
				properties.SetValue( category + s, true );
			}
		}
		#endregion // Private
        #endregion // Methods
    }
}
