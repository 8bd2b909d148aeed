
/*
 * Four settable permission flags, plus IsRestricted, which has no setter.
 */
namespace Infragistics.Documents.Reports.PDF
{
	public interface IPermissions
	{
		bool Add { get; set; }
		bool Copy { get; set; }
		bool IsRestricted { get; }
		bool Modify { get; set; }
		bool Print { get; set; }
	}
}
