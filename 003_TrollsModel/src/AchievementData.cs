/*
 * Tracks one achievement as a completion fraction plus a state that runs Available, InProgress,
 * Achieved, Viewed, serialised with protobuf-net. Setting Progress picks the state from the value.
 * View marks an entry as seen only if it is already achieved.
 */
using System;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class AchievementData
    {
        /// <summary>
        /// Declaration order matters: Achieved tests State &gt;= Achieved, so a Viewed entry also
        /// counts as achieved.
        /// </summary>
        public enum AchievementState
        {
            Available,
            InProgress,
            Achieved,
            Viewed
        }

        [ProtoMember(1)]  public String Name;
        [ProtoMember(5)]  public float PercentComplete;
        [ProtoMember(6)]  public AchievementState State;

        public bool Achieved { get { return State >= AchievementState.Achieved; } }
        public bool Viewed { get { return State == AchievementState.Viewed; } }

        public float Progress
        {
            get
            {
                return PercentComplete;
            }
            set
            {
                // For example, 0 or below resets to Available at 0, 0.4 gives InProgress at 0.4,
                // and 1 or more gives Achieved at 1. A lower value can move an Achieved or Viewed
                // entry back.
                if (value <= 0)
                    Clear();
                else if (value < 1)
                    UpdatePercentComplete(value);
                else
                    Achieve();
            }
        }

        private void UpdatePercentComplete(float value)
        {
            PercentComplete = value;
            State = AchievementState.InProgress;
        }

        public void Clear()
        {
            State = AchievementState.Available;
            PercentComplete = 0;
        }

        public void Achieve()
        {
            State = AchievementState.Achieved;
            PercentComplete = 1f;
        }

        public void View()
        {
            if (Achieved)
            {
                State = AchievementState.Viewed;
                PercentComplete = 1f;
            }
        }

        public override string ToString()
        {
            // PercentComplete is printed as stored, so 0.5 shows as 0.500%.
            return string.Format("{0} {1:0.000}% {2}", Name, PercentComplete, State);
        }
    }
}
