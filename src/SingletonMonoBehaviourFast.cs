/*
 * Generic base that gives each subclass a single static instance. The instance is either found
 * lazily among objects tagged GameController or registered in Awake.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourを継承したGameObjectにアタッチして使用するSingleton基底クラス
/// </summary>
public abstract class SingletonMonoBehaviourFast<T> : MonoBehaviour
    where T : SingletonMonoBehaviourFast<T> {

    /// <summary>
    /// インスタンス取得時に使用するタグ
    /// </summary>
    /// <remarks>
    /// 下記順番のタグからインスタンスを取得する
    /// </remarks>
    protected static readonly string[] findTags = new string[]{
        "GameController",
    };

    /// <summary>
    /// シーン上に存在するインスタンス
    /// </summary>
    protected static T instance;

    /// <summary>
    /// findTagsに該当するGameObjectからインスタンスを取得する
    /// </summary>
    /// <remarks>
    /// 複数見つかった場合、該当タグの先に見つかったインスタンスを返す
    /// </remarks>
    public static T Instance {
        get {
            // The first tagged object carrying a T wins. If none has one, a warning is logged and
            // null is returned, so the search runs again on the next access.
            if (instance == null) {
                // Singleton対象のクラス
                var type = typeof(T);

                // 各タグ毎にインスタンスを探す
                foreach (var tag in findTags) {
                    GameObject[] objectsInScene = GameObject.FindGameObjectsWithTag(tag);
                    foreach (var obj in objectsInScene) {

                        // targetTagにインスタンスが存在した
                        instance = obj.GetComponent(type) as T;
                        if (instance != null) {
                            return instance;
                        }
                    }
                }

                // シーン上に見つからない場合は警告する
                Debug.LogWarning(string.Format("{0} is not found", type.Name));
            }
            return instance;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void Awake()
    {
        // The result is unused here; subclasses that override Awake can call CheckInstance and
        // stop when they are the duplicate.
        if(CheckInstance() == false){
            return;
        }
    }

    /// <summary>
    /// シーンにインスタンスが無い場合は自身のインスタンスを登録する
    /// </summary>
    protected  bool CheckInstance() {
        // With no instance yet, this one becomes it. If the registered or found instance is
        // another object, only this component is destroyed, the GameObject stays, and false is
        // returned.
        if (instance == null) {
            instance = this as T;
            return true;
        }
        else if (Instance == this) {
            return true;
        }
        Destroy(this);
        return false;
    }
}
