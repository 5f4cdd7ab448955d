using System;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Draws each value of a range once per cycle in shuffled order. For example, Range(3,5) gives
    /// 3, 4 and 5 once each before any repeats. Next and Range share one pool, so Next(n) and
    /// Range(0, n-1) continue the same cycle.
    /// </summary>
    public class TaltaLorFyRandom
    {
        // 비복원 추출(중복 제거)을 위한 인덱스 풀
        private int[] randomIndices;
        // 현재 뽑을 위치
        private int randomIndex;
        // 인덱스 풀의 시작 값
        private int poolMin;
        
        /// <summary>
        /// -1 lies outside Next's results, so the first shuffle never needs a retry.
        /// </summary>
        private int prevValue = -1;
        
        // 0 ~ (length - 1)
        public int Next(int len)
        {
            // Returns 0 without touching the pool or prevValue.
            if (len <= 1)
            {
                return 0;
            }
            
            // 중복 방지용 인덱스 풀 구성 (한 바퀴 돌기 전까지는 중복 없이)
            if (this.randomIndices == null || this.randomIndices.Length != len || this.poolMin != 0)
            {
                this.randomIndices = new int[len];
                for (int i = 0; i < this.randomIndices.Length; i++)
                {
                    this.randomIndices[i] = i;
                }
                this.poolMin = 0;
                this.randomIndex = 0;
            }

            // 한 바퀴가 끝났으면(또는 처음이면) 셔플
            if (this.randomIndex == 0)
            {
                int loopCount = 0;
                // 피셔-예이츠 셔플
                do
                {
                
                    for (int i = 0; i <= len - 2; ++i)
                    {
                        // The int Range excludes len, so randPos runs from i to len-1; the last
                        // slot has nothing left to swap with.
                        int randPos = UnityEngine.Random.Range(i, len);
                        if (randPos != i)
                        {
                            (this.randomIndices[i], this.randomIndices[randPos]) =
                                (this.randomIndices[randPos], this.randomIndices[i]);
                        }
                    }

                    // Reshuffles so a new cycle does not open with the previous cycle's last
                    // value. After 10 tries the repeat is accepted; with two values that happens
                    // about once in 1024 cycles.
                    if (this.prevValue != this.randomIndices[0])
                    {
                        break;
                    }

                    loopCount++;

                } while (loopCount < 10); // 안전장치
            }

            int nextRand = this.randomIndices[this.randomIndex];

            // 커서 이동
            this.randomIndex++;
            // Wrapping to 0 makes the next call reshuffle. A pool rebuild also resets the cursor
            // mid-cycle.
            if (this.randomIndex >= this.randomIndices.Length)
            {
                this.randomIndex = 0; // 다음 호출에서 다시 셔플
            }

            this.prevValue = nextRand;

            return nextRand;
        }
        
        // min 부터 max 까지 중에 뽑음
        public int Range(int min, int max)
        {
            // "min.. max" 값 개수
            int count = max - min + 1;
            // Covers max equal to min, max below min, and a negative count when max - min
            // overflows; all return max.
            if (count <= 1)
            {
                return max;
            }

            // 중복 방지용 인덱스 풀 구성 (한 바퀴 돌기 전까지는 중복 없이)
            if (this.randomIndices == null || this.randomIndices.Length != count || this.poolMin != min)
            {
                this.randomIndices = new int[count];
                for (int i = 0; i < this.randomIndices.Length; i++)
                {
                    // 실제 값 범위에 맞춰 오프셋 적용
                    this.randomIndices[i] = min + i;
                }
                this.poolMin = min;
                this.randomIndex = 0;
            }

            // 한 바퀴가 끝났으면(또는 처음이면) 셔플
            if (this.randomIndex == 0)
            {
                int loopCount = 0;
                do
                {
                
                    // 피셔-예이츠 셔플
                    for (int i = 0; i <= count - 2; ++i)
                    {
                        int randPos = UnityEngine.Random.Range(i, count);
                        if (randPos != i)
                        {
                            (this.randomIndices[i], this.randomIndices[randPos]) =
                                (this.randomIndices[randPos], this.randomIndices[i]);
                        }
                    }

                    if (this.prevValue != this.randomIndices[0])
                    {
                        break;
                    }
                    
                    loopCount++;

                } while (loopCount < 10); // 안전장치
            }

            int nextRand = this.randomIndices[this.randomIndex];

            // 커서 이동
            this.randomIndex++;
            if (this.randomIndex >= this.randomIndices.Length)
            {
                this.randomIndex = 0; // 다음 호출에서 다시 셔플
            }
            
            this.prevValue = nextRand;

            return nextRand;
        }
    }
    
}
