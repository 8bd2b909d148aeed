/*
 * Runs a generational search driven by an IGeneticAlgorithm, which must be assigned to Algorithm
 * before Solve is called. The algorithm builds a seed, says how many children to breed from each
 * parent per generation, breeds them and decides when to stop. The solver sorts each new
 * generation by ascending Cost, keeps at most 50 of the cheapest as the next parents, and returns
 * the first entry of the last generation it kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALTADEX.Optimizer
{
    public class GeneticSolver
    {
        public IGeneticAlgorithm Algorithm;

        public IGeneticSolution Solve(TSPStatement Statement)
        {
            var BestSolution = Algorithm.MakeInitialSolution(Statement);

            int Generation = 0;
            List<IGeneticSolution> PreviousGeneration = new List<IGeneticSolution>();
            var CandidateCount = Algorithm.PrepareGeneration(BestSolution, Generation);
            // A negative count on generation 0 ends the search at once and returns the seed
            // itself.
            if (CandidateCount < 0) return BestSolution;
            for (int Candidate = 0; Candidate < CandidateCount; Candidate++)
            {
                PreviousGeneration.Add(Algorithm.GenerateSolution(BestSolution, Candidate, Generation));
            }

            while (true)
            {
                Generation++;

                var Candidates = new List<IGeneticSolution>();
                foreach (var PreviousSolution in PreviousGeneration)
                {
                    // The algorithm is asked once per parent with the same arguments; a negative
                    // answer drops this whole generation, and Solve returns the first entry of the
                    // previous one.
                    CandidateCount = Algorithm.PrepareGeneration(BestSolution, Generation);
                    if (CandidateCount < 0) break;
                    for (int Candidate = 0; Candidate < CandidateCount; Candidate++)
                    {
                        Candidates.Add(Algorithm.GenerateSolution(PreviousSolution, Candidate, Generation));
                    }
                }

                if (CandidateCount < 0) break;

                var DoubleComparer = Comparer<double>.Default;
                Candidates.Sort((a, b) => DoubleComparer.Compare(a.Cost, b.Cost));

                // Stopping keeps the full sorted list, so the returned index 0 is the cheapest
                // candidate of this generation.
                if (!Algorithm.IsNextGenerationRequired(Candidates[0], Generation))
                {
                    PreviousGeneration = Candidates;
                    break;
                }

                // Caps the parents of the next generation: 120 candidates leave the 50 cheapest,
                // while 12 candidates all survive.
                int SurviveCount = 50;
                if (SurviveCount > Candidates.Count) SurviveCount = Candidates.Count;
                Candidates.RemoveRange(SurviveCount, Candidates.Count - SurviveCount);
                PreviousGeneration = Candidates;
            }

            return PreviousGeneration[0];
        }
    }
}
