/*
 * Gives each subclass one shared instance, found lazily in the scene; Awake destroys any later
 * copy and keeps the first one alive across scene loads.
 */
using UnityEngine;

// Unity에서 사용할 싱글톤 템플릿 클래스
public abstract class Singleton<T_TYPE> : MonoBehaviour
	where T_TYPE : Singleton<T_TYPE>
{
	protected Singleton() { }

	private static T_TYPE _instance = null;
	public static T_TYPE GetInstance()
	{
		if(_instance == null)
		{
			// 씬에 존재하는 이 타입의 오브젝트를 찾는다
			_instance = FindObjectOfType(typeof(T_TYPE)) as T_TYPE;
		}

		return _instance;
	}

	void Awake()
	{
		T_TYPE findInstance = GetInstance();
		if(findInstance == null)
		{
			findInstance = this as T_TYPE;
		}


		if(findInstance != this as T_TYPE)
		{
			Destroy(gameObject);
			return;
		}

		_instance = findInstance;

		DontDestroyOnLoad(gameObject);
	}
}
