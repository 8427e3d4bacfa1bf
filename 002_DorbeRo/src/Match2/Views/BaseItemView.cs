/*
 * Base view for board items, wrapping a sprite renderer, an animator and an Entitas entity link
 * behind the item view interfaces. On Awake it caches every child sprite renderer except the main
 * one, then resets layer and order. The Layer and Order setters carry those cached children along,
 * so a composite item sorts as one unit. The Animation setters restart the animator from a chosen
 * time and set IsAnimationPlay until a DOTween delayed call clears it after the clip length.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Entitas;
using Entitas.Unity;
using DG.Tweening;
using MVC;

namespace Match2.Views
{
	public class BaseItemView : MonoBehaviour, IItemAnimatorView, IItemSpriteView, IItemTransformView, IItemView, IView
	{
		#region Fields

		[SerializeField]
		protected SpriteRenderer _spriteRenderer;
		[SerializeField]
		protected Animator _animator;
		[SerializeField]
		private EntityLink _entityLink;
		[SerializeField]
		private GameObject _animationObj;

		private IEntity _entity;
		protected string _animaton;
		/// <summary>
		/// Child renderers, inactive ones included, without the main renderer, so sorting changes
		/// shift each of them once.
		/// </summary>
		protected List<SpriteRenderer> _childsRenderers = new List<SpriteRenderer>();
		/// <summary>
		/// Multiplier that turns a logical order into a sorting order, leaving steps of 10 between
		/// items.
		/// </summary>
		protected int _deltaOrderInlayer = 10;

		#endregion

		#region Propertyes
		public SpriteRenderer SpriteRenderer {
			get { 
				return _spriteRenderer; 
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Caching must come first so the Layer assignment in InitOrder reaches the children.
		/// </summary>
		private void Awake()
		{
			CacheChildRenderers();
			InitOrder();
		}

		public virtual void SetActiveView(bool value)
		{
			_spriteRenderer.enabled = value;
		}
		public GameObject AnimationObj {
			get {
				return _animationObj;
			}
		}
		
		public EntityLink EntityLink {
			get {
				return _entityLink;
			}
			set {
				_entityLink = value;
				// Caches the linked entity so Entity can return it without going through the link.
				// The link must not be null.
				_entity = _entityLink.entity;
			}
		}

		public GameEntity Entity {
			get {
				return (GameEntity)_entity;
			}
		}
		
		public GameObject GameObject {
			get {
				return this.gameObject;
			}
		}
		
		public Transform Parent {
			get {
				return transform.parent;
			}
			set {
				transform.SetParent(value);
			}
		}
		
		public Vector3 Position {
			get {
				return transform.position;
			}
			set {
				transform.position = value;
			}
		}
		
		public Vector3 LocalPosition {
			get {
				return transform.localPosition;
			}
			set {
				transform.localPosition = value;
			}
		}
		
		public Vector3 Scale {
			get {
				return transform.localScale;
			}
			set {
				transform.localScale = value;
			}
		}
		
		public Quaternion Rotation {
			get {
				return transform.localRotation;
			}
			set {
				transform.localRotation = value;
			}
		}
		#endregion
		#region CommonView

		public Sprite Sprite {
			get {
				return _spriteRenderer.sprite;
			}
			set { 
				_spriteRenderer.sprite = value;	
			}
		}
		
		public Color Color {
			get {
				return _spriteRenderer.color;
			}
			set {
				_spriteRenderer.color = value;
			}
		}

		public virtual string Layer  {
			get { 
				return _spriteRenderer.sortingLayerName;
			}
			set { 
				_spriteRenderer.sortingLayerName = value;	
				SetRenderersLayer(value);
			}
		}

		public virtual int Order { 
			get { 
				return _spriteRenderer.sortingOrder;
			}
			set {
				// Children shift by value * 10 - old, e.g. old 20 and value 3 give a shift of
				// 10, before the main order becomes 30.
				SetRenderersOrder(value * _deltaOrderInlayer - _spriteRenderer.sortingOrder);
				_spriteRenderer.sortingOrder = value * _deltaOrderInlayer;
			}
		}

		public bool IsAnimationPlay { get; protected set; }

		public float SetSpeed {
			set { 
				_animator.speed = value;
			}
		}

		/// <summary>
		/// Rebind and Update(0) restart playback from normalised time 0 and show the first frame at
		/// once, so AnimationLength read right after reflects the new state.
		/// </summary>
		public virtual string Animation {
			get {
				return _animaton;
			}
			set {
				try
				{
					_animaton = value;
					if (value != null && gameObject.activeSelf)
					{
						IsAnimationPlay = true;

						_animator.Rebind();
						_animator.Play(value, -1, 0);
						_animator.Update(0);

						DOVirtual.DelayedCall(AnimationLength, () => { IsAnimationPlay = false; });
					}
					else
					{
						IsAnimationPlay = false;
						_animator.StopPlayback();
					}
				}
				catch (Exception ex)
				{
					Log.Error("gameObject.activeSelf " + gameObject.activeSelf);
					Log.Error("animation " + value);
					Log.Error(ex);
				}  
			}
		}

		/// <summary>
		/// Works like Animation, but starts at a random normalised time between 0 and 2 and does
		/// not catch exceptions.
		/// </summary>
		public string PlayRandomAnimationFrame {
			set {
				_animaton = value;
				if (value != null && gameObject.activeSelf)
				{
					IsAnimationPlay = true;

					_animator.Rebind();
					_animator.Play(value, -1, UnityEngine.Random.Range(0f, 2f));
					_animator.Update(0);

					DOVirtual.DelayedCall(AnimationLength, () => { IsAnimationPlay = false; });
				}
				else
				{
					IsAnimationPlay = false;
					_animator.StopPlayback();
				}
			}	
		}

		public string CurrentAnimation => _animaton;

		public void ResetAnimation()
		{
			_animator.StopPlayback();
		}

		/// <summary>
		/// Reading gives the speed of the layer-0 state; writing sets the frame rate of the first
		/// clip playing on layer 0.
		/// </summary>
		public float AnimationSpeed {
			get {
				return _animator.GetCurrentAnimatorStateInfo(0).speed;
			}
			set { 
				_animator.GetCurrentAnimatorClipInfo(0)[0].clip.frameRate = value;
			}
		}

		public float AnimationLength {
			get {
				return _animator.GetCurrentAnimatorStateInfo(0).length;
			}
		}

		#endregion

		public virtual void SetActiveCondition(int index)
		{
            
		}

		/// <summary>
		/// Unlike Order, this takes the sorting order as given, without the factor of 10. For
		/// positive values, children shift by the value minus the old order, so going from 20 to 50
		/// moves them up 30. Otherwise the shift is |old| - |value|, so going from 10 to -4 moves
		/// them up 6.
		/// </summary>
		public virtual void SetMultiplyOrder(int value)
		{
			if(value > 0)
			{
				SetRenderersOrder(value - _spriteRenderer.sortingOrder);
			} else {
				SetRenderersOrder(Mathf.Abs(_spriteRenderer.sortingOrder) - Mathf.Abs(value));
			}
			_spriteRenderer.sortingOrder = value;
		}

		/// <summary>
		/// Sets the main order directly, so the children keep their own orders at this point.
		/// </summary>
		public virtual void InitOrder()
		{
			Layer = "Default";
			_spriteRenderer.sortingOrder = 0;
		}

		public virtual void CacheChildRenderers()
		{
			_childsRenderers.AddRange(GetComponentsInChildren<SpriteRenderer>(true));
			// The main renderer is removed so that order and layer shifts apply to it only once.
			_childsRenderers.Remove(_spriteRenderer);
		}
		protected virtual void SetRenderersOrder(int delta){
			for (int i = 0; i < _childsRenderers.Count; i++) {
				// Unity's null check skips child renderers destroyed since they were cached.
				if(_childsRenderers[i])
				{
					_childsRenderers[i].sortingOrder = _childsRenderers[i].sortingOrder + delta;
				}
			}
		}

		protected virtual void SetRenderersLayer(string layer){
			for (int i = 0; i < _childsRenderers.Count; i++) {
				if(_childsRenderers[i])
				{
					_childsRenderers[i].sortingLayerName = layer;
				}
			}
		}
		/// <summary>
		/// In the editor, fills a missing renderer from the children and a missing animator from
		/// this object, and logs an error when none is found.
		/// </summary>
		protected virtual void OnValidate()
		{
			if (_spriteRenderer == null)
			{
				_spriteRenderer = GetComponentInChildren<SpriteRenderer>();
				if (_spriteRenderer == null)
				{
					Debug.LogError("Cannot find sprite renderer component inside itemView");
				}
			}

			if (_animator == null)
			{
				_animator = GetComponent<Animator>();
				if (_animator == null)
				{
					Debug.LogError("Cannot find animator component on top of itemView");
				}
			}
		}
	}
}
