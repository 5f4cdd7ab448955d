namespace Solbetor.Core
{
    public interface ITaltaLorAnimSequencer
    {
        bool Playing { get; }
        
        /// <summary>
        /// 장치(입력)을 차단합니다. 단 모션은 발생합니다.
        /// </summary>
        bool InputBlocked { get; set; }
        
        /// <summary>
        /// 모션 기능을 차단합니다. 단 장치를 입력할 수 있습니다.
        /// </summary>
        bool MotorBlocked { get; set; }
        
        /// <summary>
        /// 애니메이션의 움직임 반영 여부를 결정합니다.
        /// </summary>
        bool UseRootMotion { get; set; }
        
        /// <summary>
        /// IK 적용 여부를 결정합니다.
        /// </summary>
        bool UseIK { get; set; }

        /// <summary>
        /// true 면 애니메이션이 종료될 때 FSM 상태가 벗어납니다. false 는 반복 됩니다.
        /// </summary>
        bool ClipExit { get; set; }
        
        /// <summary>
        /// Method forms of the two blocking flags, for places that need a method rather than a
        /// property.
        /// </summary>
        bool IsInputBlocked();
        bool IsInputNotBlocked();
        bool IsMotorBlocked();
        bool IsMotorNotBlocked();
    }
    
    /// <summary>
    /// A snapshot of four sequencer flags. Playing and ClipExit are not part of it.
    /// </summary>
    public struct TaltaLorAnimSequencerState
    {
        public bool InputBlocked;
        public bool MotorBlocked;
        public bool UseRootMotion;
        public bool UseIK;
    }
}
