/*
 * Int animator setter that can replace the enter or exit value with a pick from the base value
 * through a maximum, inclusive. The pick does not repeat a value until every value in the range
 * has come up.
 */
using Sirenix.OdinInspector;
using UnityEngine;


namespace Solbetor.Core{
    public class TaltaLorAnimatorSetIntRandom : TaltaLorAnimatorSetValueBase<int>
    {
        public bool randomEnter = false;
        [ShowIf("randomEnter")]
        public int maxEnterValue = 0;
        
        public bool randomExit = false;
        [ShowIf("randomExit")]
        public int maxExitValue = 0;
        
        /// <summary>
        /// Enter and exit share one pool, and it is rebuilt and reshuffled whenever the requested
        /// range changes its size or start.
        /// </summary>
        private TaltaLorFyRandom random = new TaltaLorFyRandom();

        protected override int GetEnterValue()
        {
            if (randomEnter)
            {
                // If max is not above the base value, Range returns max without drawing; for
                // example, a base of 5 and a max of 3 gives 3.
                return random.Range(base.GetEnterValue(), maxEnterValue);
            }
            return base.GetEnterValue();
        }

        protected override int GetExitValue()
        {
            if (randomExit)
            {
                return random.Range(base.GetExitValue(), maxExitValue);
            }
            return base.GetExitValue();
        }
    }
    
    
}
