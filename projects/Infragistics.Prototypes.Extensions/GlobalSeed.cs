using System;

namespace Infragistics.Prototypes
{
    /// <summary>
    /// The seed of the random sequences the application draws (IListTExtensions.Shuffle). Set it
    /// to repeat an order.
    /// </summary>
    public static class GlobalSeed
    {
        private static int _seed = Environment.TickCount;

        public static int Seed
        {
            get { return _seed; }
            set { _seed = value; }
        }
    }
}
