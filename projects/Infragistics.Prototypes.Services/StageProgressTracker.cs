/*
 * Ties one fixed stage to a progress handler, so callers can report progress for that stage by
 * passing only a number.
 */
namespace Infragistics.Prototypes.Services
{
	public class StageProgressTracker<TStage>
	{
		private readonly ProgressHandler<TStage> _handler;
		private readonly TStage _stage;

		public StageProgressTracker(ProgressHandler<TStage> handler, TStage stage)
		{
			_handler = handler;
			_stage = stage;
		}

		public static void Indeterminate(ProgressHandler<TStage> handler, TStage stage)
		{
			// NaN stands for progress that cannot be measured. The handler gets it without a
			// tracker instance being created.
			handler.Progressed(stage, double.NaN);
		}

		public void Progressed(double progress)
		{
			_handler.Progressed(_stage, progress);
		}
	}
}
