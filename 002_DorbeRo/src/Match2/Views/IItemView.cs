using UnityEngine;

namespace Match2.Views
{
	/// <summary>
	/// A board view: its object and the entity it shows.
	/// </summary>
	public interface IView
	{
		GameObject GameObject { get; }
	}

	/// <summary>
	/// A board item's view, linked to its entity.
	/// </summary>
	public interface IItemView
	{
		GameEntity Entity { get; }
	}

	/// <summary>
	/// An item view's sprite, its sorting layer and its order in that layer.
	/// </summary>
	public interface IItemSpriteView
	{
		Sprite Sprite { get; set; }
		int Order { get; set; }
	}

	/// <summary>
	/// An item view's animation.
	/// </summary>
	public interface IItemAnimatorView
	{
		string Animation { get; set; }
	}

	/// <summary>
	/// An item view's place on the board.
	/// </summary>
	public interface IItemTransformView
	{
		Vector3 Position { get; set; }
		Vector3 LocalPosition { get; set; }
	}

	/// <summary>
	/// A board particle effect of one type.
	/// </summary>
	public interface IParticleView
	{
		TypeParticle GetTypeParticle { get; }
		void Play();
	}
}
