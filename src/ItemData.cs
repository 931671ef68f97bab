using UnityEngine;

/// <summary>
/// One entry of GameManager.ItemDatas, indexed by item id.
/// </summary>
[System.Serializable]
public class ItemData {
	public string ItemSpName;	//アイテム欄のスプライト名
	public bool materialFlag;	//平面(plane12)に表示するか
	public Material material;
	public int ItemMaterial;	//GameManager.materialsの番号
	public Mesh ItemMesh;
	public Vector3 ItemPRotate;
	public float ItemPScale;
	[Multiline] public string ItemInfo;	//説明
	[Multiline] public string ItemRAT;	//拾った時のテキスト
	public int ItemRAS;	//拾った時のキャラ
}
