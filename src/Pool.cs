using UnityEngine;

public class Pool : MonoBehaviour {
	GameObject[] ObjectPool;
	GameObject ObjectToPool;
	public void CreatePool(GameObject ObjectToPool, int numberOfObjects){
		ObjectPool=new GameObject[numberOfObjects];
		this.ObjectToPool = ObjectToPool;
		for(int a=0; a<ObjectPool.Length; a++){
			ObjectPool[a]=Instantiate(ObjectToPool);
			ObjectPool[a].SetActive(false);
		}

	}
	/// <summary>
	/// Returns the first inactive object, now activated, or null if all are in use. A destroyed slot
	/// is refilled and returned like a free object.
	/// </summary>
	public GameObject GetObject(){

		for(int a=0; a<ObjectPool.Length; a++){
			if(ObjectPool[a]){
				if(!ObjectPool[a].activeSelf){
					ObjectPool[a].SetActive(true);
					return ObjectPool[a];
				}
			}else{
				ObjectPool[a]=Instantiate(ObjectToPool);
				ObjectPool[a].SetActive(true);
				return ObjectPool[a];
			}
		}

		return null;

	}
}
