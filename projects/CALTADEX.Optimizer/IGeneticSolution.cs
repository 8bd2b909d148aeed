namespace CALTADEX.Optimizer
{
	/// <summary>
	/// Defines the minimum interface required to be supported by solutions created by a genetic algorithm.
	/// </summary>
	public interface IGeneticSolution
	{
		/// <summary>
		/// Used to compare solutions, such as picking the best solution of a generation.
		/// </summary>
		double Cost
		{
			get;
		}
	}
}
