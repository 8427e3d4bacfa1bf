using UnityEngine;
using System.Collections;

/// <summary>
/// Renders the board background through a camera into a texture once, then keeps only that texture.
/// </summary>
public class BackFieldController : MonoBehaviour
{
	[SerializeField] private Camera _backCamera;                                                       // камер на заднем фоне
	[SerializeField] private RenderTextureFormat _rtFormat;                                            // формат рендер текстуры
	[SerializeField] private int _rtAntialiasing = 1;                                                  // аттиалиасинг рендер текстуры
	[SerializeField] private GameObject _temporaryContent;                                             // объект фона только для запекания, убивается после запекания
	[SerializeField] private UnityEngine.UI.RawImage _backImage;                                       // спрайт с камеры заднего фона

	private RenderTexture _rt;                                                                   // буфер получается в методе Awake()  

	private void Awake()
	{
		int width  = Camera.main.pixelWidth;
		int height = Camera.main.pixelHeight;

		// The texture matches the main camera's pixel size and uses a 24-bit depth buffer.
		_rt = RenderTexture.GetTemporary(width, height, 24, _rtFormat, RenderTextureReadWrite.Default, _rtAntialiasing);

		_backImage.texture = _rt;
		_backCamera.targetTexture = _rt;

		FillBackField.OnGenerationDoneEvent += OnGenerationDoneCallback;   // после отрисовки клеток на заднем фоне запекам текстуру
	}

	private void OnDestroy()   //отписались от евента и освободили память
	{
		FillBackField.OnGenerationDoneEvent -= OnGenerationDoneCallback;
		_backCamera.targetTexture = null;

		_rt.Release();
	}

	private void OnGenerationDoneCallback()
	{
		StartCoroutine(BakeBackField());                   // убиваем бэкграунд объект, отключаем камеру (экономим время)
	}

	private IEnumerator BakeBackField() // запекаем бэкграунд
	{
		WaitForEndOfFrame waiter = new WaitForEndOfFrame();
		// Waits one frame end so the camera renders into _rt before it is turned off.
		yield return waiter;

		_backCamera.enabled = false;

		// The temporary content is destroyed only after the frame in which the camera was switched
		// off.
		yield return waiter;

		Destroy(_temporaryContent);
	}
}
