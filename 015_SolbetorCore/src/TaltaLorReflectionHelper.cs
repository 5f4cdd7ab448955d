using System.Reflection;
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorReflectionHelper
    {
        /// <summary>
        /// 주어진 객체의 직렬화 가능한 필드(공개 필드 또는 [SerializeField] 특성이 붙은 필드)를 콘솔에 출력합니다.
        /// </summary>
        /// <typeparam name="T">객체의 타입입니다.</typeparam>
        /// <param name="obj">필드 정보를 가져올 객체입니다.</param>
        public static void PrintSerializedFields<T>(T obj)
        {
            // 객체의 타입을 얻어옵니다.
            var type = obj.GetType();

            // 인스턴스 필드 중 공개(Public) 및 비공개(Non-Public) 필드를 모두 가져옵니다.
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            // obj must not be null. Instance GetFields on the runtime type does not return private
            // fields declared in base classes, so those serialized fields are not listed.
            foreach (var field in fields)
            {
                // 공개 필드이거나 [SerializeField] 특성이 적용된 필드인 경우에만 출력합니다.
                if (field.IsPublic == true || field.IsDefined(typeof(SerializeField), false) == true)
                {
                    Debug.Log($"FieldName: {field.Name}, FieldType: {field.FieldType}");
                }
            }
        }
    }
}
