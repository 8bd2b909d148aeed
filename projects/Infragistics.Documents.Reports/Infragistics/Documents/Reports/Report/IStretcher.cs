/*
 * Declares the contract for a stretcher element: a settable clearance plus the shared measured,
 * report, type, reset and measure members.
 */
using Infragistics.Documents.Reports.Graphics;
using System;

namespace Infragistics.Documents.Reports.Report
{
	public interface IStretcher
	{
		Single Clearance { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
