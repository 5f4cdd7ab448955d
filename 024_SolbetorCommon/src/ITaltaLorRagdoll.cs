namespace Solbetor.Common
{
    public interface ITaltaLorRagdoll
    {
        /// <summary>
        /// RagdollActivateWithResetKeep is presumably expected to clear keep after the given number
        /// of seconds, 5 by default.
        /// </summary>
        public bool IsRagdollActive { get; }

        /// <summary>
        /// 랙돌을 실행하는 함수
        /// keep 인자에 따라 랙돌에서 애니메이션으로 갈때,
        /// 랙돌 상태를 유지할지 결정합니다.
        /// </summary>
        /// <param name="keep">랙돌 유지값</param>
        public void RagdollActivate(bool keep = true);
        public void RagdollActivateWithResetKeep(float resetKeepDuration = 5f);
        public void RagdollResetKeep();
    }
}
