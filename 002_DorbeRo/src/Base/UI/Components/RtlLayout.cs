/*
 * Mirrors a Unity UI hierarchy for right-to-left display and can undo it again. When the component
 * is enabled, it checks its own object's components and its parent's state to decide whether this
 * object must be mirrored. It then applies negative x scale, pivot and anchor changes, text
 * alignment, slider direction and scroll position changes, and records the initial values. After
 * that it adds or re-enables itself on each child, so the subtree is processed from the top down.
 * Text goes through a localization string provider, and Arabic text too wide for its rect gets
 * explicit line breaks. Disabling or destroying the component reverts each recorded change and
 * cascades to the children.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Base.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Components
{
	/// <summary>
	/// Mirroring is relative: a negative x scale on a parent already mirrors its children, so a
	/// child is scaled again only when its wanted state differs from its parent's. That second
	/// scale cancels the mirror for text and other objects that must stay readable.
	/// </summary>
	public class RtlLayout : MonoBehaviour
	{
		/// <summary>
		/// Tolerance when LateUpdate checks whether the scroll rect has settled at normalized
		/// position 1.
		/// </summary>
		private const float ScrollPositionAllowedDiscrepancy = 0.001f;
		/// <summary>
		/// Spacing large enough to push the horizontal scrollbar out of view while the scroll
		/// workaround runs.
		/// </summary>
		private const float InvisibleHorizontalScrollbarSpacing = 10000f;
		/// <summary>
		/// Number of LateUpdate frames that must read position 1 before the scrollbar is restored;
		/// the frames need not be consecutive, because the counter is never reset.
		/// </summary>
		private const int HorizontalScrollBarTrickFrames = 3;

		/// <summary>
		/// True when this object ends up mirrored in world space; children compare their own wish
		/// against it to decide whether to apply a further negative scale.
		/// </summary>
		public bool HasFlippedSubtree { get; private set; }
		/// <summary>
		/// When true, children leave their RectTransform alone unless their settings ask for
		/// ResetTransformable.
		/// </summary>
		public bool HasUntransformableSubtree { get; private set; }
		public bool IsText { get; private set; }
		public bool IsVerticalLayoutGroup { get; private set; }
		public bool IsHorizontalLayoutGroup { get; private set; }

		/// <summary>
		/// Set before Rtlize and cleared before Dertlize, so each runs once per enable cycle
		/// whichever of Start or OnEnable comes first.
		/// </summary>
		private bool _rtlized;
		/// <summary>
		/// True when the anchors share one x value and the parent is not a vertical layout group,
		/// so the pivot can be mirrored instead of centred.
		/// </summary>
		private bool _xAnchored;
		/// <summary>
		/// Whether this object's x scale was negated; Dertlize uses it to restore _initialScale and
		/// the pivot.
		/// </summary>
		private bool _flipped;
		/// <summary>
		/// False when an untransformable ancestor forbids touching this RectTransform; Dertlize
		/// then skips every RectTransform revert.
		/// </summary>
		private bool _transformed;

		private Vector3 _initialScale;
		private Vector2 _initialPivot;

		private bool _scrollFlipped;
		private bool _textOverrideFlipped;
		private bool _subtextRepositioned;

		/// <summary>
		/// Anchors and offsets saved before the subtext mirroring, restored verbatim in Dertlize.
		/// </summary>
		private Vector2 _initialAnchorMin;
		private Vector2 _initialAnchorMax;
		private Vector3 _initialOffsetMin;
		private Vector3 _initialOffsetMax;

		/// <summary>
		/// Image sprite names that must keep their orientation; Rtlize compares them with the
		/// Image's sprite name.
		/// </summary>
		private static readonly string[] UnflippedImageSprites = {
			"bank_chips_big", "bank_chips_small", "btn_icon_faq", "button_help", "button_info", "buying_poker_money", "buying_all_money", "icon_people",
			"building_finish_icon", "check_competition", "choose_game_card_back", "city_coin", "community_fb", "community_youtube", "community_instagram",
			"community_twitter", "game_info_logo", "hud_button_circle_frame2", "icon_all_money", "icon_gold_chip", "icon_circle_fb", "icon_circle_youtube",
			"icon_circle_instagram", "icon_circle_twitter", "icon_gold", "icon_money", "icon_poker_money", "icon_dealer", "vs_icon", "icon_music",
			"pb_my_round_green", "poker_table_text", "sitngo_table_text", "tooltip_btn_cancel", "tooltip_btn_ok", "tooltip_btn_rotation",
			"tooltip_btn_sale", "tutorial_game_card_back", "facebook_acc", "google_play_acc", "money_per_hour", "icon_money_buying", "icon_gold_buying"
		};

		/// <summary>
		/// Object names that must keep their orientation; an entry with a slash matches the
		/// parent's name, a slash and this object's name.
		/// </summary>
		private static readonly string[] UnflippedGameObjects = {
			"Blur", "Image - Blur", "Background - Container/Image - Back", "Gerb - Item/Image - Back", "Gerb - Item/Image - Icon",
			"GameCard - Item(Clone)/Image - Back", "Image - Competition Icon", "Image - GerbBack", "Image - GerbIcon(Clone)", "Image - Card", "Image - Card (1)",
			"Image - Card (2)", "Image - Card (3)", "Image - Card (4)", "Image - Card_01", "Image - Card_02", "Image - Card_03", "Image - Card_04",
			"Image - Card_05", "Image - Condition/Image - Check", "Image - Dealer", "Image - Flag", "Image - IcomGame", "Image - IconChips",
			"InputFieldContainer", "Image - IconLink"
		};

		/// <summary>
		/// Object names whose SliderOverride direction is reversed; Rtlize only fetches the
		/// SliderOverride when the name is listed here.
		/// </summary>
		private static readonly string[] RightToLeftSliders = {};

		private RtlLayoutSettings _settings;
		private ScrollRect _scrollRectComponent;
		private IText _textOverrideComponent;
		private UnityEngine.UI.IInputField _inputFieldOverrideComponent;
		private UnityEngine.UI.SliderOverride _sliderOverrideComponent;
		/// <summary>
		/// Text as found on the component before localization (used as the lookup key), and the
		/// text this component last wrote; comparing the live text with _currentText tells whether
		/// someone else has changed it since.
		/// </summary>
		private string _initialText;
		private string _currentText;

		private bool _scrollTrickCompleted;
		private int _scrollTrickFrames;
		private ScrollRectShadowHorizontalHandler _scrollTrickShadow;
		private float _initialScrollbarSpacing;

		private ILocalizationStringProvider _stringProvider;
		private RectTransform _rectTransform;

		/// <summary>
		/// Null when this object has no input field; Rtlize on a child compares this with the
		/// child's object to set IgnoreTextUpdate.
		/// </summary>
		public IText InputChildText => _inputFieldOverrideComponent == null ? null : _inputFieldOverrideComponent.textComponent;

		public void UpdateStringProvider(ILocalizationStringProvider stringProvider, bool recursive = true)
		{
			// Reference comparison makes repeated calls with the same provider cheap and stops the
			// recursion from redoing work.
			if (ReferenceEquals(stringProvider, _stringProvider))
				return;
			_stringProvider = stringProvider;

			// update children
			if (recursive)
			{
				// Only active, enabled children are reached here; inactive ones pick up the
				// parent's provider in OnEnable.
				var count = transform.childCount;
				for (var i = 0; i < count; i++)
				{
					var child = transform.GetChild(i).gameObject.GetComponent<RtlLayout>();
					if (child != null && child.isActiveAndEnabled)
						child.UpdateStringProvider(stringProvider);
				}
			}

			// The key is put back first when the text is still the one this component wrote, so
			// the new provider looks up the original key rather than an already localized string.
			if (_textOverrideComponent != null)
			{
				// update text
				if (_textOverrideComponent.text == _currentText)
					_textOverrideComponent.text = _initialText;
				UpdateTextOverride();
			}
		}

		/// <summary>
		/// AddComponent on an active child runs its OnEnable at once, which rtlizes that child and
		/// in turn its own children. A child whose settings say DontPropagate, and which has no
		/// layout yet, is left untouched, which stops the cascade there.
		/// </summary>
		private void RtlizeChildren()
		{
			var count = transform.childCount;
			for (var i = 0; i < count; i++)
			{
				var child = transform.GetChild(i).gameObject;
				var childRtlLayout = child.GetComponent<RtlLayout>();
				if (childRtlLayout == null)
				{
					var objectSettings = child.GetComponent<RtlLayoutSettings>();
					if (objectSettings == null || !objectSettings.DontPropagate)
						childRtlLayout = child.AddComponent<RtlLayout>();
				}
				else
				{
					// A layout disabled by DertlizeChildren(true) is switched back on, and its
					// OnEnable redoes the mirroring.
					childRtlLayout.enabled = true;
				}

				if (childRtlLayout != null)
				{
					// Non-recursive, because each child passes the provider on to its own children
					// when it rtlizes.
					childRtlLayout.UpdateStringProvider(_stringProvider, false);
				}
			}
		}

		/// <summary>
		/// Disabling runs each child's OnDisable and destroying runs its OnDestroy, so either way
		/// the revert cascades down the whole subtree.
		/// </summary>
		private void DertlizeChildren(bool disable = false)
		{
			var count = transform.childCount;
			for (var i = 0; i < count; i++)
			{
				var child = transform.GetChild(i).gameObject;
				var childRtlLayout = child.GetComponent<RtlLayout>();
				if (childRtlLayout != null)
				{
					if (disable)
					{
						childRtlLayout.enabled = false;
					}
					else
					{
						Destroy(childRtlLayout);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors only the left and right variants, and the mapping is its own inverse, so calling
		/// it a second time in Dertlize restores the original alignment. Centred, justified and
		/// other values come back unchanged.
		/// </summary>
		private TextAlignmentOptions FlipTextOverrideAlignment(TextAlignmentOptions alignment)
		{
			switch (alignment)
			{
				case TextAlignmentOptions.BaselineLeft: return TextAlignmentOptions.BaselineRight;
				case TextAlignmentOptions.BottomLeft: return TextAlignmentOptions.BottomRight;
				case TextAlignmentOptions.CaplineLeft: return TextAlignmentOptions.CaplineRight;
				case TextAlignmentOptions.Left: return TextAlignmentOptions.Right;
				case TextAlignmentOptions.MidlineLeft: return TextAlignmentOptions.MidlineRight;
				case TextAlignmentOptions.TopLeft: return TextAlignmentOptions.TopRight;
				case TextAlignmentOptions.BaselineRight: return TextAlignmentOptions.BaselineLeft;
				case TextAlignmentOptions.BottomRight: return TextAlignmentOptions.BottomLeft;
				case TextAlignmentOptions.CaplineRight: return TextAlignmentOptions.CaplineLeft;
				case TextAlignmentOptions.Right: return TextAlignmentOptions.Left;
				case TextAlignmentOptions.MidlineRight: return TextAlignmentOptions.MidlineLeft;
				case TextAlignmentOptions.TopRight: return TextAlignmentOptions.TopLeft;
				default: return alignment;
			}
		}

		/// <summary>
		/// Reverses only the horizontal directions; vertical ones come back unchanged.
		/// </summary>
		private Slider.Direction FlipSliderDirection(Slider.Direction direction)
		{
			switch (direction)
			{
				case Slider.Direction.LeftToRight: return Slider.Direction.RightToLeft;
				case Slider.Direction.RightToLeft: return Slider.Direction.LeftToRight;
			}
			return direction;
		}

		private bool DoesFitInLine(string text)
		{
			// A positive MaxTextWidth from the settings overrides the rect width. The comparison
			// is strict, so text exactly as wide as the limit counts as not fitting.
			return _textOverrideComponent.GetPreferredWidth(text) < (_settings != null && _settings.MaxTextWidth > 0f ? _settings.MaxTextWidth : _rectTransform.rect.width);
		}

		/// <summary>
		/// Wraps every word in the rich-text tags open around it so that a line break can fall
		/// between any two words without leaving a tag unclosed. Because the tag regex has a
		/// capture group, Split returns text segments at even indices and tags at odd ones, and the
		/// array length is always odd. For example, "&lt;b&gt;hi you&lt;/b&gt;" splits into "",
		/// "&lt;b&gt;", "hi you", "&lt;/b&gt;", "", and the method returns "&lt;b&gt;hi&lt;/b&gt;
		/// &lt;b&gt;you&lt;/b&gt;".
		/// </summary>
		private string PutTagsAroundEachWord(string text)
		{
			var tags = _tagRegex.Split(text);

			var beginnings = new string[tags.Length];
			var endings = new string[tags.Length];

			var prefixTags = new List<string>();
			// Forward pass: an opening tag is pushed and a closing tag pops the last one, so
			// beginnings[i] holds every tag still open when text segment i starts.
			for (var i = 0; i < tags.Length; i++)
			{
				if (i % 2 == 0)
				{
					beginnings[i] = string.Join(string.Empty, prefixTags.ToArray());
					continue;
				}

				// A tag is treated as closing when its second character is '/'.
				var isEndingTag = tags[i][1] == '/';
				if (isEndingTag)
				{
					if (prefixTags.Count > 0)
						prefixTags.RemoveAt(prefixTags.Count - 1);
				}
				else
				{
					prefixTags.Add(tags[i]);
				}
			}

			// Backward pass mirrors the forward one: closing tags are collected in front of the
			// list and opening tags remove the first entry, so endings[i] closes, innermost first,
			// what segment i has open.
			var postfixTags = new List<string>();
			for (var i = tags.Length - 1; i >= 0; i--)
			{
				// Since the length is odd, this test is true exactly for even i, the text
				// segments.
				if ((tags.Length - i) % 2 == 1)
				{
					endings[i] = string.Join(string.Empty, postfixTags.ToArray());
					continue;
				}

				var isEndingTag = tags[i][1] == '/';
				if (!isEndingTag)
				{
					if (postfixTags.Count > 0)
						postfixTags.RemoveAt(0);
				}
				else
				{
					postfixTags.Insert(0, tags[i]);
				}
			}

			var result = new StringBuilder();
			for (var i = 0; i < tags.Length; i++)
			{
				if (i % 2 == 1)
					continue;

				var lines = tags[i].Split(_lineSplitter);
				for (var j = 0; j < lines.Length; j++)
				{
					if (j > 0)
						result.Append('\n');

					// Empty words produced by repeated spaces still keep their separator, so the
					// spacing of the input survives.
					var words = lines[j].Split(_spaceSplitter);
					for (var k = 0; k < words.Length; k++)
					{
						if (k > 0)
							result.Append(' ');
						if (!string.IsNullOrEmpty(words[k]))
							result.Append(beginnings[i] + words[k] + endings[i]);
					}
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Turns sprite tags into plain tokens so the tag regex does not treat them as opening tags
		/// that never close. The simple pattern cannot match the color form, because the color form
		/// has a space after the digits.
		/// </summary>
		private string PrepareSpriteTags(string text)
		{
			return _spriteTagColorRegex.Replace(_spriteTagSimpleRegex.Replace(text, "_sprite_$1_"), "_sprite_$1_$2_");
		}

		private string UnprepareSpriteTags(string text)
		{
			// The color form must be restored first, because the simple reverse pattern would also
			// match the start of a colored token and leave the color text behind.
			return _spriteTagSimpleReverseRegex.Replace(_spriteTagColorReverseRegex.Replace(text, "<sprite=$1 color=$2>"), "<sprite=$1>");
		}

		/// <summary>
		/// Only text containing a character in the Arabic range U+0600 to U+06FF is processed;
		/// other text returns unchanged. Each source line that does not fit is broken into pieces
		/// taken from its end, and the last piece is written first.
		/// </summary>
		public string InsertLineBreaks(string text)
		{
			if (!_containsArabic.IsMatch(text))
				return text;

			// Throws when the component is inactive or has no text or RectTransform, because
			// measuring width needs all three.
			_rectTransform = GetComponent<RectTransform>();
			if (!isActiveAndEnabled || _textOverrideComponent == null || _rectTransform == null)
				throw new System.InvalidOperationException("Cannot use IText to prepare text");
			// The component's text is saved here and assigned back on both return paths.
			var initialText = _textOverrideComponent.text;

			if (DoesFitInLine(text))
			{
				_textOverrideComponent.text = initialText;
				return text;
			}

			var lines = PutTagsAroundEachWord(PrepareSpriteTags(text)).Split(_lineSplitter);
			var result = new StringBuilder();

			for (var i = 0; i < lines.Length; i++)
			{
				if (DoesFitInLine(UnprepareSpriteTags(lines[i])))
				{
					result.Append(lines[i]);
					result.Append('\n');
					continue;
				}

				// Words are measured as substrings of the line, counted back from its end.
				// processedWordCount is the number of characters at the end of the line that are
				// already written out, and checkedCharCount is the length of the tail that fits so
				// far.
				var words = lines[i].Split(_spaceSplitter);
				int totalWordCount = words.Length;
				int processedWordCount = 0;
				int checkedCharCount = 0;
				int checkWordCount = totalWordCount;

				while (true)
				{
					// Length of the tail if one more word, words[checkWordCount - 1], were added,
					// plus a space unless the tail is empty.
					var checkCharCount = checkWordCount > 0 ? checkedCharCount + words[checkWordCount - 1].Length + (checkedCharCount > 0 ? 1 : 0) : 0;
					// The first word of a tail is accepted without measuring, so a single word
					// wider than the limit still gets its own line and the loop always advances.
					// Example: for "A B C D" with room for two words, "D" and "C D" fit, "B C D"
					// does not, so "C D" is written; then "B" and "A B" fit and checkWordCount
					// reaches 0, so "A B" follows, giving "C D\nA B".
					if (checkWordCount == 0 || checkedCharCount > 0 && !DoesFitInLine(UnprepareSpriteTags(lines[i].Substring(lines[i].Length - processedWordCount - checkCharCount, checkCharCount))))
					{
						for (var j = checkWordCount; j < totalWordCount; j++)
						{
							result.Append(words[j]);
							result.Append(j == totalWordCount - 1 ? '\n' : ' ');
						}

						if (checkWordCount == 0)
							break;

						totalWordCount = checkWordCount;
						// The extra 1 counts the space in front of the tail just written.
						processedWordCount += checkedCharCount + 1;
						checkedCharCount = 0;
					}

					else
					{
						checkedCharCount = checkCharCount;
						checkWordCount--;
					}
				}
			}

			// Drops the '\n' appended after the last line; at least one is always present on this
			// path.
			result.Remove(result.Length - 1, 1);
			_textOverrideComponent.text = initialText;
			return UnprepareSpriteTags(result.ToString());
		}

		private void UpdateTextOverride()
		{
			// Whatever text the component holds now becomes the key, including text set by other
			// code that ActualizeText noticed.
			_initialText = _textOverrideComponent.text;
			// Text marked unchangeable is neither localized nor given line breaks.
			if (_settings != null && _settings.TextUnchangeable)
			{
				_currentText = _initialText;
			}
			else
			{
				if (_stringProvider == null)
				{
					_currentText = _initialText;
				}

				else
				{
					// get localized text
					_currentText = _stringProvider.Get(_initialText);
				}

				// add line breaks if necessary
				if (_textOverrideComponent.enableWordWrapping)
					_currentText = InsertLineBreaks(_currentText);
			}

			// Writing the result means a later comparison with _currentText shows whether anything
			// else has changed the text since.
			_textOverrideComponent.text = _currentText;
		}

		private ContentSizeFitter _contentSizeFitter;
		private float _fitterWidth;
		/// <summary>
		/// Runs every frame while the fitter resizes a rect whose pivot Rtlize moved to 0.5. When
		/// the width changes, both x offsets shift by (pivot minus initial pivot) times width, so
		/// the rect stays where its initial pivot would have kept it. Example: initial pivot 0 and
		/// width 100 give a shift of 50.
		/// </summary>
		private System.Collections.IEnumerator FixContentSizeFitter()
		{
			while (true)
			{
				yield return 0;
				if (_rectTransform.sizeDelta.x != _fitterWidth)
				{
					_fitterWidth = _rectTransform.sizeDelta.x;
					_rectTransform.offsetMin = new Vector2(_initialOffsetMin.x + (_rectTransform.pivot.x - _initialPivot.x) * _fitterWidth, _rectTransform.offsetMin.y);
					_rectTransform.offsetMax = new Vector2(_initialOffsetMax.x + (_rectTransform.pivot.x - _initialPivot.x) * _fitterWidth, _rectTransform.offsetMax.y);
				}
			}
		}

		private RuntimeAnimatorController _initialAnimatorController;
		private void ReplaceAnimatorIfNecessary()
		{
			if (_settings != null && _settings.AnimatorController != null)
			{
				var animator = GetComponent<Animator>();
				// The previous controller is kept so ReplaceAnimatorBack can restore it; each path
				// through Rtlize and Dertlize calls one of these once.
				_initialAnimatorController = animator.runtimeAnimatorController;
				animator.runtimeAnimatorController = _settings.AnimatorController;
			}
		}

		private void ReplaceAnimatorBack()
		{
			if (_settings != null && _settings.AnimatorController != null)
			{
				GetComponent<Animator>().runtimeAnimatorController = _initialAnimatorController;
			}
		}

		/// <summary>
		/// The parent must already be rtlized, because its HasFlippedSubtree,
		/// HasUntransformableSubtree and provider are read here; RtlizeChildren's top-down order
		/// guarantees that.
		/// </summary>
		private void Rtlize()
		{
			var parentRtlLayout = transform.parent != null ? transform.parent.gameObject.GetComponent<RtlLayout>() : null;
			var parentHasFlippedSubtree = parentRtlLayout != null && parentRtlLayout.HasFlippedSubtree;
			var parentHasUntransformableSubtree = parentRtlLayout != null && parentRtlLayout.HasUntransformableSubtree;

			_settings = GetComponent<RtlLayoutSettings>();
			IsHorizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>() != null;
			IsVerticalLayoutGroup = GetComponent<VerticalLayoutGroup>() != null;
			_textOverrideComponent = GetComponent<IText>();
			IsText = _textOverrideComponent != null;
			_inputFieldOverrideComponent = GetComponent<UnityEngine.UI.IInputField>();
			// A slider is only handled when its object name is listed in RightToLeftSliders.
			_sliderOverrideComponent = RightToLeftSliders.Contains(gameObject.name) ? GetComponent<SliderOverride>() : null;
			var hasRectMask = GetComponent<RectMask2D>() != null;
			// TextMesh Pro sub-objects are excluded by name, and are also left out of subtext
			// repositioning further down.
			var subTextObject = gameObject.name.StartsWith("TMP UI SubObject") || gameObject.name.StartsWith("TMP SubMesh");
			var isScaler = GetComponent<CanvasScaler>() != null;
			var isScrollbar = GetComponent<Scrollbar>() != null;
			_scrollRectComponent = GetComponent<ScrollRect>();
			var image = GetComponent<Image>();
			var imageOverride = GetComponent<UnityEngine.UI.ImageOverride>();

			// do not flip should-be-unflipped subtree
			var doNotFlip =
				UnflippedGameObjects.Contains(gameObject.name)
				|| parentRtlLayout != null && UnflippedGameObjects.Contains(parentRtlLayout.gameObject.name + "/" + gameObject.name)
				|| IsText
				|| subTextObject
				|| hasRectMask
				|| isScaler
				|| isScrollbar
				|| _settings != null && _settings.Unflippable
				|| _settings != null && _settings.Untransformable
				|| _inputFieldOverrideComponent != null
				|| _sliderOverrideComponent != null
				|| ((imageOverride != null || image != null) && image.sprite != null && UnflippedImageSprites.Contains(image.sprite.name))
				;
			// Any one reason above keeps the object unmirrored; inside an untransformable subtree
			// this is reset to false just below.
			HasFlippedSubtree = !doNotFlip;
			HasUntransformableSubtree = false;

			// flip slider direction
			if (_sliderOverrideComponent != null)
			{
				_sliderOverrideComponent.direction = FlipSliderDirection(_sliderOverrideComponent.direction);
				HasUntransformableSubtree = true; // no need for deeper transforms
			}

			// flip TextOverride alignment for InputField's texts
			if (_inputFieldOverrideComponent != null)
			{
				_inputFieldOverrideComponent.textComponent.alignment = FlipTextOverrideAlignment(_inputFieldOverrideComponent.textComponent.alignment);
				var placeholder = _inputFieldOverrideComponent.placeholder == null ? null : _inputFieldOverrideComponent.placeholder.GetComponent<IText>();
				if (placeholder != null)
					placeholder.alignment = FlipTextOverrideAlignment(placeholder.alignment);
				HasUntransformableSubtree = true; // no transforms in InputFields subtree
			}

			if (isScrollbar)
				HasUntransformableSubtree = true; // no transforms in Scroll Views' scrollbars

			// ResetTransformable lets an object transform again even under an untransformable
			// parent.
			var resetTransformable = _settings != null && _settings.ResetTransformable;

			if (_settings != null && _settings.Untransformable || parentHasUntransformableSubtree && !resetTransformable)
			{
				HasUntransformableSubtree = true;
				HasFlippedSubtree = false;
			}

			if (parentRtlLayout != null)
			{
				var parentInputChildText = parentRtlLayout.InputChildText;
				// The object serving as the parent input field's text holds user input, so
				// LateUpdate must not localize it.
				if ((parentInputChildText as TextOverride) != null && (parentInputChildText as TextOverride).gameObject == gameObject || (parentInputChildText as TtfTextOverride) != null && (parentInputChildText as TtfTextOverride).gameObject == gameObject)
				{
					IgnoreTextUpdate = true;
				}
			}

			// Example: under a mirrored parent, a text object wants no mirroring, so false differs
			// from true, and its scale is negated again to undo the parent's mirror.
			_flipped = HasFlippedSubtree != parentHasFlippedSubtree && (!parentHasUntransformableSubtree || resetTransformable);
			_transformed = !parentHasUntransformableSubtree || resetTransformable;

			// flip scroll rect normalized position
			_scrollFlipped = false;

			// flip text override alignment for texts in non-flipped subtrees
			_textOverrideFlipped = false;

			// flip subtext transform relative to parent transform origin without flipping text
			_subtextRepositioned = false;

			var rt = GetComponent<RectTransform>();
			if (rt != null && _transformed)
			{
				_rectTransform = rt;
				_initialPivot = rt.pivot;
				_initialOffsetMin = rt.offsetMin;
				_initialOffsetMax = rt.offsetMax;
				// Stretched anchors, or a parent vertical layout group that sets the width, mean
				// the horizontal extent is not a single point.
				_xAnchored = !(rt.anchorMin.x != rt.anchorMax.x || parentRtlLayout != null && parentRtlLayout.IsVerticalLayoutGroup);

				// Under an unmirrored parent, a point-anchored object is moved to the mirrored
				// place without mirroring its content. Example: anchor x 0.2, pivot 0, offsets 10
				// and 110 become anchor 0.8, pivot 1, offsets -110 and -10.
				if (parentRtlLayout != null && !parentHasFlippedSubtree && _xAnchored && !subTextObject)
				{
					_subtextRepositioned = true;

					// flip subtext transform around parent's pivot
					_initialAnchorMin = rt.anchorMin;
					_initialAnchorMax = rt.anchorMax;
					rt.anchorMin = new Vector2(1f - rt.anchorMin.x, rt.anchorMin.y);
					rt.anchorMax = new Vector2(1f - rt.anchorMax.x, rt.anchorMax.y);
					rt.pivot = new Vector2(1f - rt.pivot.x, rt.pivot.y);
					rt.offsetMin = new Vector2(-_initialOffsetMax.x, _initialOffsetMin.y);
					rt.offsetMax = new Vector2(-_initialOffsetMin.x, _initialOffsetMax.y);

					// don't flip the subtext, but flip alignment of its TextOverride
					if (_textOverrideComponent != null)
					{
						_textOverrideFlipped = true;
						_textOverrideComponent.alignment = FlipTextOverrideAlignment(_textOverrideComponent.alignment);
					}
				}

				if (_flipped)
				{
					if (_xAnchored)
					{
						// Scaling by -1 mirrors around the pivot, so mirroring the pivot keeps the
						// rect's footprint in place. Example: pivot 0, width 100 covers 0 to 100,
						// and with pivot 1 and scale -1 it still covers 0 to 100. Under a
						// horizontal layout group, the centred pivot 0.5 gives the same effect.
						rt.pivot = new Vector2(parentRtlLayout != null && parentRtlLayout.IsHorizontalLayoutGroup ? 0.5f : 1f - rt.pivot.x, rt.pivot.y);
					}
					else
					{
						// fix ContentSizeFitter with X-Anchored pivot
						_contentSizeFitter = GetComponent<ContentSizeFitter>();
						if (_contentSizeFitter != null)
						{
							// Only a rect whose width delta is zero at this point gets the
							// per-frame offset correction.
							if (rt.sizeDelta.x == 0)
							{
								_fitterWidth = rt.sizeDelta.x;
								StartCoroutine(FixContentSizeFitter());
							}
						}

						// Assigning the pivot keeps anchoredPosition and size, which would move
						// the rect's edges; reapplying the saved offsets keeps them in place.
						var initialOffsetMin = rt.offsetMin;
						var initialOffsetMax = rt.offsetMax;
						rt.pivot = new Vector2(0.5f, rt.pivot.y);
						rt.offsetMin = initialOffsetMin;
						rt.offsetMax = initialOffsetMax;
					}

					ReplaceAnimatorIfNecessary();

					// flip object horizontally
					_initialScale = transform.localScale;
					transform.localScale = new Vector3(-_initialScale.x, _initialScale.y, _initialScale.z);

					// flip alignment of its TextOverride
					if (_textOverrideComponent != null)
					{
						_textOverrideFlipped = true;
						_textOverrideComponent.alignment = FlipTextOverrideAlignment(_textOverrideComponent.alignment);
					}
				}
				else
				{
					ReplaceAnimatorIfNecessary();
				}

				// flip Scroll Rect's horizontal normalized position
				if (_scrollRectComponent != null && _scrollRectComponent.horizontal)
				{
					_scrollFlipped = true;
					// Mirrors the scroll position so that the content edge shown before is shown
					// after mirroring.
					_scrollRectComponent.horizontalNormalizedPosition = 1f - _scrollRectComponent.horizontalNormalizedPosition;

					if (_settings != null && _settings.DoTheTrickWithHorizontalScrollbar)
					{
						// start cleanup process for Scroll Rect with Horizontal Scroll Bar
						_scrollRectComponent.horizontalNormalizedPosition = 1f;

						// The workaround pins the position at 1, hides the shadows, the
						// scrollbar's first child and the bar itself behind huge spacing, and
						// LateUpdate undoes this once the position has settled.
						_scrollTrickShadow = gameObject.GetComponent<ScrollRectShadowHorizontalHandler>();
						if (_scrollTrickShadow != null)
							_scrollTrickShadow.HideShadows();
						_scrollRectComponent.horizontalScrollbar.transform.GetChild(0).gameObject.SetActive(false);
						_initialScrollbarSpacing = _scrollRectComponent.horizontalScrollbarSpacing;
						_scrollRectComponent.horizontalScrollbarSpacing = InvisibleHorizontalScrollbarSpacing;
						_scrollTrickFrames = 0;
						_scrollTrickCompleted = false;
					}
				}
			}
			else
			{
				ReplaceAnimatorIfNecessary();
			}

			// update children
			if (parentRtlLayout != null && _stringProvider != parentRtlLayout._stringProvider)
			{
				// Taking the parent's provider also refreshes the text, so the branch below is
				// only needed when the provider already matches.
				UpdateStringProvider(parentRtlLayout._stringProvider, false);
			}
			else if (_textOverrideComponent != null)
			{
				UpdateTextOverride();
			}
			RtlizeChildren();
		}

		public void ActualizeText()
		{
			// Only reacts when the text differs from what this component last wrote, so its own
			// writes do not re-trigger it.
			if (_rtlized && _textOverrideComponent != null && _textOverrideComponent.text != _currentText)
				UpdateTextOverride();
		}

		private static bool ScrollPositionsSame(float pos0, float pos1)
		{
			return Mathf.Abs(pos0 - pos1) <= ScrollPositionAllowedDiscrepancy;
		}

		public void LateUpdate()
		{
			if (!IgnoreTextUpdate)
				ActualizeText();

			// cleanup process for Scroll Rect with Horizontal Scroll Bar
			if (_rtlized
				&& _scrollRectComponent != null
				&& _settings != null
				&& _settings.DoTheTrickWithHorizontalScrollbar
				&& !_scrollTrickCompleted)
			{
				// While the scroll rect is not yet at 1 it is pushed back there each frame;
				// HorizontalScrollBarTrickFrames frames at 1 end the workaround and restore
				// spacing, scrollbar child and shadows.
				if (ScrollPositionsSame(_scrollRectComponent.horizontalNormalizedPosition, 1f))
				{
					++_scrollTrickFrames;
					if (_scrollTrickFrames == HorizontalScrollBarTrickFrames)
					{
						_scrollTrickCompleted = true;
						_scrollRectComponent.horizontalScrollbarSpacing = _initialScrollbarSpacing;
						_scrollRectComponent.horizontalScrollbar.transform.GetChild(0).gameObject.SetActive(true);
						if (_scrollTrickShadow != null)
							_scrollTrickShadow.ShowShadows();
					}
				}
				else
				{
					_scrollRectComponent.horizontalNormalizedPosition = 1f;
				}
			}
		}

		private void Dertlize(bool disable = false)
		{
			// Stops FixContentSizeFitter so it cannot shift offsets after the pivot is restored.
			StopAllCoroutines();

			if (_textOverrideComponent != null)
			{
				// Text changed by others since the last write is left as it is; only the text this
				// component wrote is swapped back to its key.
				if (_textOverrideComponent.text == _currentText)
					_textOverrideComponent.text = _initialText;
			}

			var rt = GetComponent<RectTransform>();
			if (rt != null && _transformed)
			{
				// A workaround still running is ended at once, so the scrollbar is not left
				// hidden.
				if (_scrollRectComponent != null
					&& _settings != null && _settings.DoTheTrickWithHorizontalScrollbar
					&& !_scrollTrickCompleted)
				{
					// forcefully stop cleanup process for Scroll Rect with Horizontal Scroll Bar
					_scrollRectComponent.horizontalScrollbarSpacing = _initialScrollbarSpacing;
					_scrollRectComponent.horizontalScrollbar.transform.GetChild(0).gameObject.SetActive(true);
					if (_scrollTrickShadow != null)
						_scrollTrickShadow.ShowShadows();
					_scrollTrickCompleted = true;
				}

				// don't flip horizontalScrollbar's valus back, revert changes only if were on actual ScrollView
				if (_scrollFlipped)
					_scrollRectComponent.horizontalNormalizedPosition = 1f - _scrollRectComponent.horizontalNormalizedPosition;

				// Text alignment flips back through the same self-inverse mapping used in Rtlize.
				if (_subtextRepositioned)
				{
					// revert subtext transform to initial state
					if (_textOverrideFlipped)
					{
						var txt = GetComponent<IText>();
						txt.alignment = FlipTextOverrideAlignment(txt.alignment);
					}
					rt.anchorMin = _initialAnchorMin;
					rt.anchorMax = _initialAnchorMax;
					rt.pivot = _initialPivot;
					rt.offsetMin = _initialOffsetMin;
					rt.offsetMax = _initialOffsetMax;
				}

				if (_flipped)
				{
					// revert TextOverride alignment to initial state
					if (_textOverrideFlipped)
					{
						var txt = GetComponent<IText>();
						txt.alignment = FlipTextOverrideAlignment(txt.alignment);
					}

					// revert RectTransform object to initial state
					transform.localScale = _initialScale;

					ReplaceAnimatorBack();

					// revert Content Size Fitter with X-Anchored pivot fix
					if (_xAnchored)
					{
						// Reverts the pivot the same way Rtlize changed it: directly for point
						// anchors, and with saved offsets reapplied for stretched rects so the
						// edges stay put.
						rt.pivot = _initialPivot;
					}
					else
					{
						var initialOffsetMin = rt.offsetMin;
						var initialOffsetMax = rt.offsetMax;
						rt.pivot = _initialPivot;
						rt.offsetMin = initialOffsetMin;
						rt.offsetMax = initialOffsetMax;
					}
				}
				else
				{
					ReplaceAnimatorBack();
				}
			}
			else
			{
				ReplaceAnimatorBack();
			}

			// flip alignment of TextOverride for InputField's texts
			if (_inputFieldOverrideComponent != null)
			{
				// Flipping the input field alignment again restores it, because the mapping is its
				// own inverse; this runs whether or not the RectTransform was touched.
				_inputFieldOverrideComponent.textComponent.alignment = FlipTextOverrideAlignment(_inputFieldOverrideComponent.textComponent.alignment);
				var placeholder = _inputFieldOverrideComponent.placeholder == null ? null : _inputFieldOverrideComponent.placeholder.GetComponent<IText>();
				if (placeholder != null)
					placeholder.alignment = FlipTextOverrideAlignment(placeholder.alignment);
			}

			// flip slider direction back
			if (_sliderOverrideComponent != null)
				_sliderOverrideComponent.direction = FlipSliderDirection(_sliderOverrideComponent.direction);

			// update children
			DertlizeChildren(disable);
		}

		/// <summary>
		/// Returns the scale recorded before this object was mirrored; it is only set when Rtlize
		/// mirrors the object.
		/// </summary>
		public Vector3 GetInitialScale()
		{
			return _initialScale;
		}

		/// <summary>
		/// The disable runs Dertlize, which puts the old unmirrored scale back; the new scale is
		/// then set, and the re-enable runs Rtlize, which records it as the initial scale and
		/// mirrors it again. Children are disabled and then re-enabled along the way.
		/// </summary>
		public void ReplaceInitialScale(Vector3 scale)
		{
			enabled = false;
			transform.localScale = scale;
			enabled = true;
		}

		private void Start()
		{
			if (!_rtlized)
			{
				_rtlized = true;
				Rtlize();
			}
		}

		/// <summary>
		/// A component enabled under a disabled parent layout switches itself off again, so a
		/// subtree the parent has reverted stays unmirrored.
		/// </summary>
		private void OnEnable()
		{
			if (!_rtlized)
			{
				var parentRtlLayout =
					transform.parent == null
						? null
						: transform.parent.gameObject.GetComponent<RtlLayout>();
				if (parentRtlLayout != null && !parentRtlLayout.enabled)
				{
					enabled = false;
				}
				else
				{
					_rtlized = true;
					Rtlize();
				}
			}
			else if (transform.parent != null)
			{
				// A provider change skips inactive children, so one re-enabled takes its parent's now.
				var parentRtlLayout = transform.parent.gameObject.GetComponent<RtlLayout>();
				if (parentRtlLayout != null && _stringProvider != parentRtlLayout._stringProvider)
					UpdateStringProvider(parentRtlLayout._stringProvider);
			}
		}

		/// <summary>
		/// Children added to an rtlized object are processed at once; under an inactive layout any
		/// child layouts are disabled instead.
		/// </summary>
		private void OnTransformChildrenChanged()
		{
			if (_rtlized)
			{
				RtlizeChildren();
			}
			else
			{
				DertlizeChildren(true);
			}
		}

		/// <summary>
		/// Reverts with disable, so child layouts stay attached and can be re-enabled.
		/// </summary>
		private void OnDisable()
		{
			if (_rtlized)
			{
				_rtlized = false;
				Dertlize(true);
			}
		}

		private void OnDestroy()
		{
			// An rtlized layout reverts itself and destroys its child layouts; a disabled one has
			// nothing to revert but still destroys the child layouts it left attached.
			if (_rtlized)
			{
				_rtlized = false;
				Dertlize();
			}
			else
			{
				DertlizeChildren();
			}
		}

		#region Text Override code

		/// <summary>
		/// The capture group makes Split keep each tag as its own element between the text
		/// segments.
		/// </summary>
		private readonly Regex _tagRegex = new Regex("(<[^<>]*>)");

		private readonly Regex _spriteTagSimpleRegex = new Regex("<sprite=(\\d+)>");
		private readonly Regex _spriteTagColorRegex = new Regex("<sprite=(\\d+) color=(#[a-zA-Z0-9]+)>");
		private readonly Regex _spriteTagSimpleReverseRegex = new Regex("_sprite_(\\d+)_");
		private readonly Regex _spriteTagColorReverseRegex = new Regex("_sprite_(\\d+)_(#[a-zA-Z0-9]+)_");

		private readonly Regex _containsArabic = new Regex("[\u0600-\u06FF]");

		private readonly char[] _lineSplitter = { '\n' };
		private readonly char[] _spaceSplitter = { ' ' };

		/// <summary>
		/// Set by Rtlize for an input field's text object; LateUpdate then skips ActualizeText.
		/// </summary>
		public bool IgnoreTextUpdate;

		#endregion
	}
}
