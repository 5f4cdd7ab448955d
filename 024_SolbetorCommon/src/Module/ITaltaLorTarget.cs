using UnityEngine;

namespace Solbetor.Common.Module
{
    /// <summary>
    /// A selectable target. Lock ids let several users hold the same target, and IsLocked is
    /// expected to reflect whether any ids are held.
    /// </summary>
    public interface ITaltaLorTarget
    {
        /// <summary>
        /// 타깃의 Transform
        /// </summary>
        public Transform Transform { get; }

        /// <summary>
        /// 타깃의 충돌체
        /// </summary>
        public Collider Collider { get; }
        
        /// <summary>
        /// 캐슁해놓은 반지름 크기 (주로 타깃 탐색에서 이용)
        /// </summary>
        public float CalculatedRadius { get; }
        
        /// <summary>
        /// 타깃이 살아있는지 측정
        /// </summary>
        public bool IsAlive { get; }

        /// <summary>
        /// 타깃 클래스 타입
        /// </summary>
        public object TargetType { get; }
        
        /// <summary>
        /// 현재 타깃이 락되어 있는가?
        /// </summary>
        public bool IsLocked { get; }

        /// <summary>
        /// 해당 아이디를 가지고 있는지 확인
        /// </summary>
        /// <param name="id">아이템 아이디</param>
        /// <returns>
        /// true: 해당 아이디 소유
        /// false: 해당 아이디 미소유
        /// </returns>
        public bool ContainsLockedId(int id);
        
        /// <summary>
        /// 타깃의 LockedIds에 아이디 추가
        /// </summary>
        /// <param name="id"></param>
        public void AddLockedId(int id);
        
        /// <summary>
        /// 타깃의 LockedIds에 있는 아이디 삭제
        /// </summary>
        /// <param name="id"></param>
        public void DelLockedId(int id);
        
        /// <summary>
        /// 타깃의 LockedIds 초기화
        /// </summary>
        public void ClearLockedIds();
    }
}
