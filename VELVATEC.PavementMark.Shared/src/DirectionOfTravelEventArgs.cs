/*
 * Event data holding one DirectionOfTravel value, set by the constructor and read-only to handlers
 * afterwards.
 */
using System;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public class DirectionOfTravelEventArgs : EventArgs
    {
        public DirectionOfTravelEventArgs(DirectionOfTravel dir)
        {
            Direction = dir;
        }

        public DirectionOfTravel Direction { get; private set; }
    }
}
