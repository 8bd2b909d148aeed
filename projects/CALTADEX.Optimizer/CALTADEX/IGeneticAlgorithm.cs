using System;

namespace CALTADEX
{
	namespace Optimizer
	{
		/// <summary>
		/// Implements the code used to generate the initial solution and derive new soluttions from 'parent' solutions
		/// </summary>
		public interface IGeneticAlgorithm
		{
			/// <summary>
			/// Generate the intitial solution
			/// </summary>
			/// <param name="Statement"></param>
			/// <returns>Returns the newly generated solution</returns>
			IGeneticSolution MakeInitialSolution(TSPStatement Statement);

			/// <summary>
			/// Allows the algorithm to perform any pre-generation tasks
			/// </summary>
			/// <param name="BestSolution"></param>
			/// <returns>Returns the generation count, or less than zero if no further generations should be processed</returns>
			int PrepareGeneration(IGeneticSolution BestSolution, int Generation);

			/// <summary>
			/// Generates a new solution, typically derived from an existing solution.
			/// </summary>
			/// <param name="BaseSolution">The solution to be used as the basis for the new solution.</param>
			/// <param name="Index">The index of the new generated solution (from 0 to the Branching Factor - 1).</param>
			/// <returns>The new solution</returns>
			IGeneticSolution GenerateSolution(IGeneticSolution BaseSolution, int Index, int Generation);

			/// <summary>
			/// Allows the algorithm to determine if a next generation should be generated.
			/// By default, this method should return true (i.e. new generation base solutions will attempt to be generated).
			/// Custom algorithms can override this to implement additional iteration critieria such as a maximum iteration count.
			/// </summary>
			/// <param name="BestSolution">The best solution from the previous generation</param>
			/// <returns>True if a new generation is allowed to be generated, false if not</returns>
			bool IsNextGenerationRequired(IGeneticSolution BestSolution, int Generation);
		}
	}
}
