// Stands in for GraphSharp's GraphSharp.Algorithms.OverlapRemoval (FSA), handing the work to GraphShape's.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GS = GraphShape.Algorithms.OverlapRemoval;

namespace GraphSharp.Algorithms.OverlapRemoval
{
    public interface IOverlapRemovalParameters
    {
    }

    public interface IOverlapRemovalContext<TObject>
    {
        IDictionary<TObject, Rect> Rectangles { get; }
    }

    public class OverlapRemovalContext<TObject> : IOverlapRemovalContext<TObject>
    {
        public OverlapRemovalContext(IDictionary<TObject, Rect> rectangles)
        {
            Rectangles = rectangles;
        }

        public IDictionary<TObject, Rect> Rectangles { get; private set; }
    }

    public interface IOverlapRemovalAlgorithm<TObject>
    {
        void Compute();
        IDictionary<TObject, Rect> Rectangles { get; }
    }

    /// <summary>GraphSharp's names over GraphShape's StandardOverlapRemovalAlgorithmFactory.</summary>
    public static class OverlapRemovalAlgorithmFactory<TObject> where TObject : class
    {
        private static readonly GS.StandardOverlapRemovalAlgorithmFactory<TObject> Factory = new GS.StandardOverlapRemovalAlgorithmFactory<TObject>();

        public static bool IsValidAlgorithm(string algorithmType)
        {
            return Factory.IsValidAlgorithm(algorithmType);
        }

        public static IOverlapRemovalParameters CreateParameters(string algorithmType, IOverlapRemovalParameters oldParameters)
        {
            var parameters = Factory.CreateParameters(algorithmType, (oldParameters as Parameters)?.Inner);
            return parameters == null ? null : new Parameters { Inner = parameters };
        }

        public static IOverlapRemovalAlgorithm<TObject> CreateAlgorithm(string algorithmType, IOverlapRemovalContext<TObject> context, IOverlapRemovalParameters parameters)
        {
            // The rectangles are copied into GraphShape's type, so Compute leaves the context's
            // dictionary unchanged in this stub, unlike GraphSharp, whose algorithm writes its
            // results back into that dictionary; the results are read here only through the
            // algorithm's Rectangles.
            var rectangles = context.Rectangles.ToDictionary(r => r.Key, r => new GraphShape.Rect(r.Value.X, r.Value.Y, r.Value.Width, r.Value.Height));
            var inner = Factory.CreateAlgorithm(algorithmType, new GS.OverlapRemovalContext<TObject>(rectangles), (parameters as Parameters)?.Inner);
            return inner == null ? null : new Algorithm { Inner = inner };
        }

        private class Parameters : IOverlapRemovalParameters
        {
            public GS.IOverlapRemovalParameters Inner;
        }

        private class Algorithm : IOverlapRemovalAlgorithm<TObject>
        {
            public GS.IOverlapRemovalAlgorithm<TObject> Inner;

            public void Compute()
            {
                Inner.Compute();
            }

            public IDictionary<TObject, Rect> Rectangles
            {
                get { return Inner.Rectangles.ToDictionary(r => r.Key, r => new Rect(r.Value.X, r.Value.Y, r.Value.Width, r.Value.Height)); }
            }
        }
    }
}
