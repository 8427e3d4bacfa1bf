/*
 * Defines the named game states as static instances, each keyed by a name and an integer value,
 * which the game state manager maps to state classes.
 */
using System;
using Base.Managers;
using UnityEngine;
using DorbeRo.Actions.States;
using DorbeRo.Actions.States.Main;

namespace DorbeRo.Managers
{
	[Serializable]
	[ExecuteInEditMode]
	public sealed class GameState : Base.Managers.GameState
	{
		public GameState(string name, int value, object arg = null) : base(name, value, arg)
		{
			Arg = arg;
		}

		/// <summary>
		/// These fields are instances of the base GameState type, so the constructor of this sealed
		/// subclass is never used to create them.
		/// </summary>
		public static readonly Base.Managers.GameState Privacy = new Base.Managers.GameState("privacy", 0);
		public static readonly Base.Managers.GameState SimpleInitialization = new Base.Managers.GameState("branding", 2);
		public static readonly Base.Managers.GameState Welcome = new Base.Managers.GameState("welcome", 3);
		public static readonly Base.Managers.GameState Main = new Base.Managers.GameState("main", 4);
		public static readonly Base.Managers.GameState Game = new Base.Managers.GameState("game", 5);
		public static readonly Base.Managers.GameState HillClimb = new Base.Managers.GameState("hillClimb", 6);
		public static readonly Base.Managers.GameState Temporary = new Base.Managers.GameState("temporary", 7);
	}
}
