/*
 * In-scene editor for the bank product list: the add buttons append pack or bundle items to a
 * BankProductConfig, and each item gets a BankProductEditorView row under _contentRoot that can
 * call back into RemoveProduct and CopyProduct. Save raises the version and writes the config as
 * JSON under the StreamingAssets JSON path. Load reads that file back, clears the visible rows and
 * builds a fresh view for each item. Collapse-all flips one shared flag, applies it to every item
 * and then refreshes every tracked view.
 */
using TelreVex.Wonderland;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

public class BankEditor : MonoBehaviour
{
	public Color clrProductPack;
	public Color clrProductBundle;

	[Space]
	[Header("Bank product stuff images")]
	public Sprite imgCoins;
	public Sprite imgRoket;
	public Sprite imgBomb;
	public Sprite imgCompass;
	public Sprite imgHammer;
	public Sprite imgColorMagnet;
	public Sprite imgCrossFireworks;
	public Sprite imgRocketMaker;
	public Sprite imgEndlessLife;

	[Space]
	[SerializeField] GameObject _productItemPrefab;
	[SerializeField] Transform _contentRoot;

	[SerializeField]
	private TextMeshProUGUI _textVersion;

	private BankProductConfig _config;
	private bool _collapseAll;
	private List<BankProductEditorView> _productBundleViewList = new List<BankProductEditorView>();

	void Start()
	{
		// Starts with an empty config so the add buttons work before anything is loaded.
		_config = new BankProductConfig();
	}

	public static string LocalPath => Path.Combine(ConstPath.JSON_STREAMING_ASSETS, "BankProductConfig");

	public void OnClickSave()
	{
		// The version rises before serializing, so the saved file carries the new number.
		_config.version++;
		ShowVersion(_config.version);
		var jsonString = LocalDataManager.Serialize(_config);
		LocalDataManager.SaveData(LocalPath, jsonString);
	}

	public void OnClickAddPack()
	{
		var productItem = new BankProductItem(BankProductItem.EType.Pack);
		_config.BankProductList.Add(productItem);
		CreateProductEditorView(productItem);
	}

	public void OnClickAddBundle()
	{
		var productItem = new BankProductItem(BankProductItem.EType.Bundle);
		_config.BankProductList.Add(productItem);
		CreateProductEditorView(productItem);
	}

	private void ShowVersion(int version)
	{
		_textVersion.text = "v " + version;
	}

	public void OnClickLoad()
	{
		var text = LocalDataManager.LoadData(LocalPath);
		_config = LocalDataManager.Deserialize<BankProductConfig>(text);
		ShowVersion(_config.version);
		// Old rows are removed before rebuilding; each loaded item is re-enabled and gets a new
		// view.
		Helper.ClearVisibleChildren(_contentRoot);
		foreach (var productItem in _config.BankProductList)
		{
			productItem.SetEnable(true);
			CreateProductEditorView(productItem);
		}
	}

	public void OnClickButtonHelp()
	{
		Application.OpenURL("https://docs.example/bank-product-editor-help");
	}

	/// <summary>
	/// Instantiates a row and binds it to product; when tr is given, as for a copy, the row is
	/// placed right after tr and its copy panel is shown.
	/// </summary>
	private void CreateProductEditorView(BankProductItem product, Transform tr = null)
	{
		var productItem = Instantiate(_productItemPrefab);
		productItem.transform.SetParent(_contentRoot);
		productItem.transform.localScale = Vector3.one;
		if (tr != null)
		{
			var siblingId = tr.GetSiblingIndex();
			productItem.transform.SetSiblingIndex(siblingId + 1);
		}

		var productView = productItem.GetComponent<BankProductEditorView>();
		_productBundleViewList.Add(productView);
		productView.Init(product, this);
		if (tr != null)
		{
			productView.ShowPanelCopy();
		}
	}

	public void RemoveProduct(BankProductItem productItem, BankProductEditorView view)
	{
		_productBundleViewList.Remove(view);
		_config.BankProductList.Remove(productItem);
	}

	public void CopyProduct(BankProductItem productItem, Transform tr)
	{
		// The clone is appended at the end of the config list, even though its row appears right
		// after the source row.
		var copyProductItem = (BankProductItem)productItem.Clone();
		_config.BankProductList.Add(copyProductItem);
		CreateProductEditorView(copyProductItem, tr);
	}

	public void OnClickCollapceAll()
	{
		// One shared toggle: the first press collapses every item and the next expands every item,
		// whatever each item's own state was.
		_collapseAll = !_collapseAll;
		foreach (var productItem in _config.BankProductList)
		{
			productItem.SetCollapsed(_collapseAll);
		}

		foreach (var productView in _productBundleViewList)
		{
			productView.UpdateCollapseState();
		}
	}

	public class BankProductConfig
	{
		public int version;
		public List<BankProductItem> BankProductList = new List<BankProductItem>();
	}
}
