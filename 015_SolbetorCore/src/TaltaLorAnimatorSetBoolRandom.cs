/*
 * Animator bool setter whose enter and exit values can each be swapped for a coin flip instead of
 * the base class value.
 */
using Sirenix.OdinInspector;
using UnityEngine;


namespace Solbetor.Core{
    public class TaltaLorAnimatorSetBoolRandom : TaltaLorAnimatorSetValueBase<bool>
    {
        
        
        public bool randomEnter = false;
 
        public bool randomExit = false;

        protected override bool GetEnterValue()
        {
            if (randomEnter)
            {
                // Range(0, 100) yields 0 to 99, and only 51 to 99 pass, so this returns true on 49
                // of 100 draws.
                return Random.Range(0, 100) > 50 ? true : false;
            }
            
            return base.GetEnterValue();
        }

        protected override bool GetExitValue()
        {
            if (randomExit)
            {
                return Random.Range(0, 100) > 50 ? true : false;
            }
            return base.GetExitValue();
        }
    }
    
    
}
