/*
 * Float animator setter that can draw the enter or exit value at random between the base value and
 * a set maximum, then optionally round it and flip its sign. Enter and exit each have their own
 * random switch and maximum, but they share the rounding digits, the rounding switch and the
 * inversion switch.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;


namespace Solbetor.Core{
    public class TaltaLorAnimatorSetFloatRandom : TaltaLorAnimatorSetValueBase<float>
    {
        /// <summary>
        /// Decimal places kept when roundValue is on: with 1, a draw of 3.14159 becomes 3.1.
        /// </summary>
        public int roundDigits = 1;
        public bool randomEnter = false;
        [ShowIf("randomEnter")]
        public float maxEnterValue = 0;
        
        [ShowIf("randomEnter")]
        public bool roundValue = false;
        
        public bool randomExit = false;
        [ShowIf("randomExit")]
        public float maxExitValue = 0;
        
        public bool randomInvert = false;

        protected override float GetEnterValue()
        {
            float result = 0;
            if (randomEnter)
            {
                // The base value is the lower bound and both ends are inclusive, so a base of 0
                // with a maximum of 2 can return anything in [0, 2].
                result = UnityEngine.Random.Range(base.GetEnterValue(), maxEnterValue);
                if (roundValue)
                {
                    result = (float)Math.Round(result, roundDigits);
                }
            }else
            {
                result = base.GetEnterValue();
            }

            // This runs on every call, even when the value came straight from the base, and it
            // negates the value on 49 of 100 draws.
            if (randomInvert && UnityEngine.Random.Range(0, 100) > 50)
            {
                result = result * -1;
            }

            return result;
        }

        protected override float GetExitValue()
        {
            float result = 0;
            if (randomExit)
            {
                // Rounding here reads the same roundValue flag as the enter path.
                result = UnityEngine.Random.Range(base.GetExitValue(), maxExitValue);
                if (roundValue)
                {
                    result = (float)Math.Round(result, roundDigits);
                }
            }
            else
            {
                result = base.GetExitValue();
            }
            
            if (randomInvert && UnityEngine.Random.Range(0, 100) > 50)
            {
                result = result * -1;
            }

            return result;
        }
    }
    
    
}
