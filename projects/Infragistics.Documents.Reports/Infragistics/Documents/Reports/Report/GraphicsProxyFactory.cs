/*
 * Builds a System.Drawing.Graphics transparent proxy over a Canvas. Every call on the proxy
 * reaches Invoke, which picks a case by method name and argument count. Each case copies the pen,
 * brush or font into the canvas and replays the drawing there. Unmatched methods come back to the
 * caller as a NotSupportedException, while Dispose is accepted and does nothing.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Makes a System.Drawing.Graphics whose drawing calls are recorded on a canvas: a transparent
	/// proxy that turns lines, rectangles, ellipses and strings into the canvas's own operations.
	/// Other calls are not supported.
	/// </summary>
	internal static class GraphicsProxyFactory
	{
		public static System.Drawing.Graphics CreateGraphics(Canvas canvas)
		{
			return (System.Drawing.Graphics)new CanvasProxy(canvas).GetTransparentProxy();
		}

		private class CanvasProxy : RealProxy
		{
			private readonly Canvas _canvas;

			public CanvasProxy(Canvas canvas) : base(typeof(System.Drawing.Graphics))
			{
				_canvas = canvas;
			}

			public override IMessage Invoke(IMessage message)
			{
				IMethodCallMessage call = (IMethodCallMessage)message;
				object[] a = call.Args;
				// The key joins name and argument count, so DrawLine(pen, 1, 2, 3, 4) gives
				// "DrawLine/5"; overloads with other counts, such as DrawLine with two Point
				// values, fall to default.
				switch (call.MethodName + "/" + a.Length)
				{
					case "DrawLine/5":
						// Each call replaces the canvas pen, so that setting stays on the canvas
						// after the call returns.
						_canvas.Pen = new Graphics.Pen((System.Drawing.Pen)a[0]);
						_canvas.DrawLine(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
						break;
					case "DrawRectangle/5":
						_canvas.Pen = new Graphics.Pen((System.Drawing.Pen)a[0]);
						_canvas.DrawRectangle(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
						break;
					case "DrawEllipse/5":
						_canvas.Pen = new Graphics.Pen((System.Drawing.Pen)a[0]);
						_canvas.DrawEllipse(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
						break;
					case "FillRectangle/5":
						// The cast accepts only a SolidBrush; any other brush throws
						// InvalidCastException inside Invoke.
						_canvas.Brush = new Graphics.SolidColorBrush((System.Drawing.SolidBrush)a[0]);
						_canvas.FillRectangle(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
						break;
					case "FillEllipse/5":
						_canvas.Brush = new Graphics.SolidColorBrush((System.Drawing.SolidBrush)a[0]);
						_canvas.FillEllipse(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
						break;
					case "DrawString/5":
						_canvas.Font = new Graphics.Font((System.Drawing.Font)a[1]);
						_canvas.Brush = new Graphics.SolidColorBrush((System.Drawing.SolidBrush)a[2]);
						_canvas.DrawString(F(a[3]), F(a[4]), (string)a[0]);
						break;
					case "Dispose/0":
						break;
					default:
						return new ReturnMessage(new NotSupportedException(call.MethodName), call);
				}
				// A void return with no out arguments, so the caller sees normal completion.
				return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
			}

			private static float F(object value)
			{
				// Convert.ToSingle takes both int and float arguments, so the int and float
				// overloads with five arguments land in the same cases.
				return Convert.ToSingle(value);
			}
		}
	}
}
