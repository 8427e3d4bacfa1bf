/*
 * Drives a popup backdrop made of two parts: a dark background faded by animator states picked by
 * popup size, and a blurred image. The blur comes from blitting into a render texture with a blur
 * material, after which the source image switches to a replacement material. BakeBlur stops the
 * animator, makes the background opaque, creates the texture if needed and restores the original
 * material before starting a bake one frame later. HideAnimationEnd turns everything off only if
 * the last fade started was a hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
	public class BakeMaterialComponent : MonoBehaviour
	{
		[SerializeField]
		private RenderTexture _resultTexture;

		[SerializeField]
		private Material _replaceMaterial;

		[SerializeField]
		private RawImage _sourceImage;

		[SerializeField]
		private ImageOverride _darkBackground;

		[SerializeField]
		private Animator _darkBackgroundAnimator;

		[SerializeField]
		private Material _uiBlur;

		/// <summary>
		/// Captured from the source image on the first BakeBlur, so later calls restore this
		/// material instead of the replacement that Bake set.
		/// </summary>
		private Material _originalMaterial;

		private const string ShowBlackBackForChat = "ShowBlackBackForChat";
		private const string HideBlackBackForChat = "HideBlackBackForChat";

		private const string ShowBlackBackForBigPopup = "ShowBlackForBigPopup";
		private const string HideBlackBackForBigPopup = "HideBlackForBigPopup";

		private const string ShowBlackBackForMiniPopup = "ShowBlackForMiniPopup";
		private const string HideBlackBackForMiniPopup = "HideBlackForMiniPopup";

		/// <summary>
		/// True after a show fade starts and false after a hide, so HideAnimationEnd does nothing
		/// once a show has started.
		/// </summary>
		private bool _isShowAnimation;

		/// <summary>
		/// Rebind resets the animator, Play starts the chosen state at time 0 on the default layer
		/// (-1), and Update(1f) advances it by one second at once. A size outside 1..3 gives an
		/// empty state name.
		/// </summary>
		public void ShowDarkBackgroundWithFade(int popupSize)
		{
			_isShowAnimation = true;
			_darkBackground.gameObject.SetActive(true);
			_darkBackgroundAnimator.enabled = true;
			_darkBackgroundAnimator.Rebind();
			_darkBackgroundAnimator.Play(GetShowAnimation(popupSize), -1, 0f);
			_darkBackgroundAnimator.Update(1f);
		}

		/// <summary>
		/// Unlike the show, this does not activate the background object.
		/// </summary>
		public void HideDarkBackgroundWithFade(int popupSize)
		{
			_isShowAnimation = false;
			_darkBackgroundAnimator.enabled = true;
			_darkBackgroundAnimator.Rebind();
			_darkBackgroundAnimator.Play(GetHideAnimation(popupSize), -1, 0f);
			_darkBackgroundAnimator.Update(1f);
		}

		public void BakeBlur()
		{
			_darkBackgroundAnimator.StopPlayback();
			_darkBackgroundAnimator.enabled = false;

			_sourceImage.gameObject.SetActive(true);

			// Forces the background's alpha to 1 and keeps its RGB.
			_darkBackground.color =
				new Color(_darkBackground.color.r, _darkBackground.color.g, _darkBackground.color.b, 1f);
			_darkBackground.gameObject.SetActive(true);

			if (!_resultTexture.IsCreated())
			{
				_resultTexture.Create();
			}

			_originalMaterial = _originalMaterial ?? _sourceImage.material;
			_sourceImage.material = _originalMaterial;
			StartCoroutine(Bake());
		}

		public void HideBlur()
		{
			_sourceImage.gameObject.SetActive(false);
		}

		public void ShowBlur()
		{
			_sourceImage.gameObject.SetActive(true);
		}

		public void HideDarkBackground()
		{
			_darkBackground.gameObject.SetActive(false);
		}

		public void ShowDarkBackground()
		{
			_darkBackground.gameObject.SetActive(true);
		}

		private void OnDisable()
		{
			// Stops a pending Bake, so a disable in the frame before the blit leaves the original
			// material in place.
			StopAllCoroutines();
		}

		/// <summary>
		/// Waits one frame, then blits with no source through pass 1 of the blur material into the
		/// result texture, and only after that swaps in the replacement material.
		/// </summary>
		private IEnumerator Bake()
		{
			yield return null;
			Graphics.Blit(null, _resultTexture, _uiBlur, 1);
			_sourceImage.material = _replaceMaterial;
		}

		public void HideAnimationEnd()
		{
			if (!_isShowAnimation)
			{
				_sourceImage.gameObject.SetActive(false);
				_darkBackground.gameObject.SetActive(false);
				gameObject.SetActive(false);
			}
		}

		public void ShowComponent()
		{
			gameObject.SetActive(true);
		}

		public void HideComponent()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Sizes 1, 2 and 3 select the big popup, mini popup and chat states; any other size yields
		/// an empty string.
		/// </summary>
		private string GetShowAnimation(int size)
		{
			switch (size)
			{
				case 1:
					return ShowBlackBackForBigPopup;
				case 2:
					return ShowBlackBackForMiniPopup;
				case 3:
					return ShowBlackBackForChat;
			}

			return string.Empty;
		}

		private string GetHideAnimation(int size)
		{
			switch (size)
			{
				case 1:
					return HideBlackBackForBigPopup;
				case 2:
					return HideBlackBackForMiniPopup;
				case 3:
					return HideBlackBackForChat;
			}

			return string.Empty;
		}
	}
}
