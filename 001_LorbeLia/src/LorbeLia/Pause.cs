/*
 * Keeps a nested pause count and switches the global pause flag for pausable coroutines: setting
 * it to 0 unpauses, and stepping from 0 to 1 pauses.
 */
using UnityEngine;

namespace LorbeLia
{
    public class Pause: global::PausableSingleton<Pause>
    {
        int pauseAllCount = 0;
        public int PauseCount
        {
            get { return pauseAllCount; }
            set
            {
                if(value == 0)
                {
                    PausableCoroutineBehaviour.PauseAll = false;
                }
                else if(value == 1 && pauseAllCount == 0)
                {
                    PausableCoroutineBehaviour.PauseAll = true;
                }
                pauseAllCount = value;
            }
        }
    }
}
