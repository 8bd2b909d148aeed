/*
 * Implements IGeneticAlgorithm as a branching nearest-neighbour search over the order sequence.
 * MakeInitialSolution must run first, because it stores the statement every other method reads;
 * Router must also be set before any child is generated. Generation g yields Count − g children
 * per parent, each placing a different remaining order at position g and filling the later
 * positions greedily, and the search stops after generation Count − 1.
 */
using System;
using CALTADEX.Data;

namespace CALTADEX.Optimizer
{
    public class Greedy : IGeneticAlgorithm
    {
        public Router Router;
        private TSPStatement Statement;

        public IGeneticSolution MakeInitialSolution(TSPStatement Statement)
        {
            // Kept for PrepareGeneration, GenerateSolution and IsNextGenerationRequired, which all
            // read Statement.Orders.
            this.Statement = Statement;

            var Solution = new GreedySolution();
            Solution.Orders = new TSPOrder[Statement.Orders.Count];
            for (int i = 0; i < Statement.Orders.Count; i++)
            {
                Solution.Orders[i] = Statement.Orders[i];
            }
            return Solution;
        }

        public int PrepareGeneration(IGeneticSolution BestSolution, int Generation)
        {
            // With 4 orders, generation 0 gives 4 children per parent, 1 gives 3 and 3 gives 1, so
            // Generation + Index never passes the last position.
            return Statement.Orders.Count - Generation;
        }

        public IGeneticSolution GenerateSolution(IGeneticSolution BaseSolution, int Index, int Generation)
        {
            var Base = (GreedySolution)BaseSolution;
            var Solution = new GreedySolution();
            Solution.Orders = new TSPOrder[Statement.Orders.Count];
            for (int i = 0; i < Base.Orders.Length; i++)
            {
                Solution.Orders[i] = Base.Orders[i];
            }

            // Swapping position Generation with Generation + Index puts a new order there; earlier
            // positions stay as the parent had them, and Index 0 keeps the parent's own order.
            var Temp = Solution.Orders[Generation];
            Solution.Orders[Generation] = Solution.Orders[Generation + Index];
            Solution.Orders[Generation + Index] = Temp;

            // Each later slot takes the remaining order that is fastest to reach from the previous
            // slot; the final slot simply gets the one order left, so the loop stops one short.
            for (var i = Generation + 1; i < Solution.Orders.Length - 1;i++)
            {
                int Best = FindBest(Solution.Orders, i, Solution.Orders[i - 1].Location);

                Temp = Solution.Orders[i];
                Solution.Orders[i] = Solution.Orders[Best];
                Solution.Orders[Best] = Temp;
            }

            // Cost is total travel seconds from the first vehicle's start through every order in
            // sequence to its end location, so Statement.Vehicles needs at least one entry.
            Solution.Cost = 0;
            var Location = Statement.Vehicles[0].StartLocation;
            foreach (var Order in Solution.Orders)
            {
                Solution.Cost += Router.GetFastRoute(Location, Order.Location).TotalSeconds;
                Location = Order.Location;
            }
            Solution.Cost += Router.GetFastRoute(Location, Statement.Vehicles[0].EndLocation).TotalSeconds;

            return Solution;
        }

        private int FindBest(TSPOrder[] Orders, int Start, GeoPoint StartLocation)
        {
            int Best = 0;
            var BestDuration = TimeSpan.MaxValue;
            for (int i = Start; i < Orders.Length; i++)
            {
                var Duration = Router.GetFastRoute(StartLocation, Orders[i].Location);
                // The strict comparison keeps the earliest index when two orders are equally fast
                // to reach.
                if (Duration < BestDuration)
                {
                    BestDuration = Duration;
                    Best = i;
                }
            }
            return Best;
        }

        public bool IsNextGenerationRequired(IGeneticSolution BestSolution, int Generation)
        {
            // With 4 orders, generations 1 and 2 ask for another round and generation 3 ends the
            // search.
            return Generation < Statement.Orders.Count - 1;
        }
    }

    /// <summary>
    /// Orders holds the visiting sequence; Cost is filled by Greedy.GenerateSolution and stays 0
    /// for the seed.
    /// </summary>
    public class GreedySolution : IGeneticSolution
    {
        public TSPOrder[] Orders;

        private double _Cost;

        public double Cost
        {
            get
            {
                return _Cost;
            }
            set
            {
                _Cost = value;
            }
        }
    }
}
