/*
 * Picks random colors, line power-up directions and element types for filling the board from the
 * level configuration. SetRandomConfig must run first: it builds weighted lists in which each
 * option appears as many times as its percent, and it takes the group of entities that have an
 * element type. GerColor and GetLinePowerUpDirection draw from those lists, and GerColorByGroup
 * gives all cells of a configured group one shared color. Getements fills a list of board slots in
 * two steps: it first queues the obstacle elements that goal and count limits call for, then
 * visits the slots in random order to place them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Match2.Data;
using UnityEngine;

namespace Match2.Services
{
    using Data;
	public class RandomServices : BaseService
	{
		/// <summary>
		/// Weighted color list built from SetRandomConfig's argument; an option with a percent of
		/// 60 appears 60 times.
		/// </summary>
		private List<OptionColor> _rndColor;
		private IGroup<GameEntity> _group;
		private List<GameEntity> _bufferEntities;

		/// <summary>
		/// The color chosen for each group key; it is kept until Dispose, so a group keeps its
		/// color across calls.
		/// </summary>
		private Dictionary<int, ElementColors> _groupColor = new Dictionary<int, ElementColors>();
		private List<OptionColor> _rndColorConfig;
		/// <summary>
		/// For each obstacle type, how many elements the totalCount branch of Getements has queued
		/// since the last SetRandomConfig.
		/// </summary>
		private Dictionary<ElementTypes, int> _createdElements;
		private List<PowerUpPercent> _linePowerUpDirection;

		/// <summary>
		/// Distinct colors taken from both the argument and the level color config; the list is
		/// created only in the constructor, so it keeps growing across SetRandomConfig calls.
		/// </summary>
		private List<ElementColors> _colorInLevel;
		private List<ElementTypes> _activeMechanics;

		public List<ElementColors> ColorInLevel => _colorInLevel;

		public RandomServices()
		{
			_activeMechanics = new List<ElementTypes>();
			_colorInLevel = new List<ElementColors>();
		}

		public override void Dispose()
		{
			_groupColor.Clear();
		}

		public void AddActiveMechanics(ElementTypes elementTypes)
		{
			_activeMechanics.Add(elementTypes);
		}

		public void SetRandomConfig(List<OptionColor> colorOption)
		{
			_createdElements = new Dictionary<ElementTypes, int>();
			_bufferEntities = new List<GameEntity>();
			_linePowerUpDirection = new List<PowerUpPercent>();

			_group = _contexts.game.GetGroup(GameMatcher.ElementType);
			_rndColor = new List<OptionColor>();
			_rndColorConfig = new List<OptionColor>();
			foreach (var optionColor in colorOption)
			{
				for (var i = 0; i < optionColor.percent; i++)
				{
					_rndColor.Add(optionColor);
				}

				if (!_colorInLevel.Contains(optionColor.color))
				{
					_colorInLevel.Add(optionColor.color);
				}
			}


			List<ColorConfig> colorConfigs = _services.LevelConfig.LevelOptions().ColorConfig;
			foreach (ColorConfig colorConfig in colorConfigs)
			{
				foreach (OptionColor optionColor in colorConfig.optionColor)
				{
					for (var i = 0; i < optionColor.percent; i++)
					{
						_rndColorConfig.Add(optionColor);
					}
					if (!_colorInLevel.Contains(optionColor.color))
					{
						_colorInLevel.Add(optionColor.color);
					}										
				}
			}
			
			List<PowerUpPercent> powerUps = _services.LevelConfig.LevelOptions().PowerUp;
			foreach (PowerUpPercent powerUpPercent in powerUps)
			{
				for (var i = 0; i < powerUpPercent.percent; i++)
				{
					_linePowerUpDirection.Add(powerUpPercent);
				}
			}

		}


		/// <summary>
		/// Draws an index from 0 to 99 into the weighted list, so the percents must add up to at
		/// least 100, and to exactly 100 for the stated odds. For example, percents of 60 and 40
		/// give indexes 0–59 to the first option and 60–99 to the second.
		/// </summary>
		public OptionColor GerColor()
		{
			var value = UnityEngine.Random.Range(0, 100);
			var optionColor = _rndColor[value];

			return optionColor;
		}

		public Direction GetLinePowerUpDirection()
		{
			// Uses the same 0–99 draw over the power-up percents; a LineHor entry gives horizontal
			// and any other type gives vertical.
			var value = UnityEngine.Random.Range(0, 100);
			var optionColor = _linePowerUpDirection[value];
			return optionColor.type == ElementTypes.LineHor ? Direction.Horizontal : Direction.Vertical;
		}


		/// <summary>
		/// Finds the first configured group whose cell list holds (x, y). On the first hit for a
		/// group it picks a random color from that group's list and caches it, and later hits
		/// return the cached color. Cells that belong to no group get ElementColors.Rnd.
		/// </summary>
		public ElementColors GerColorByGroup(int x, int y)
		{
			var groups = _services.LevelConfig.LevelOptions().GroupColor;
			foreach (var pair in groups)
			{
				GroupColor value = pair.Value;
				
				var index = -1;

				index = value.cm.FindIndex((ex => { return ex.x == x && ex.y == y; }));

				if (index != -1)
				{
					if (_groupColor.ContainsKey(pair.Key))
					{
						return _groupColor[pair.Key];
					}

					int i = UnityEngine.Random.Range(0, value.type.Count);

					_groupColor.Add(pair.Key, value.type[i]);
					return value.type[i];
				}
			}

			return ElementColors.Rnd;
		}

		/// <summary>
		/// Sets the elements in place on the items of the given list.
		/// </summary>
		public void Getements(ref List<RandomElementInfo> _randomElementInfo)
		{
			List<Element> minLimitsElementToFill = new List<Element>();

			// First step: for every slot and every obstacle setting, decide whether to queue one
			// more element of that type, so at most one element per type is queued per slot.
			foreach (var randomElementInfo in _randomElementInfo)
			{
				List<SettingsElements> lsSettingsElements = _services.LevelConfig.LevelOptions().ObstacleSettings;
				foreach (SettingsElements settingsElements in lsSettingsElements)
				{
					// This plain cell is only a default that is never stored; only queued elements
					// are kept.
					var optionColor = GerColor().color;
					var element = new Element(ElementTypes.Cell, optionColor, 1);

					// Refills the shared buffer with the entities that hold an element type.
					_group.GetEntities(_bufferEntities);

					int countEl = _bufferEntities.FindAll(x => x.elementType.Value == settingsElements.type).Count;

					int countMinLimits =
						minLimitsElementToFill.FindAll(x => x.Type == settingsElements.type).Count;

					// Obstacles held inside cages also count toward the total when the Cage
					// mechanic is active.
					var countChild = 0;
					if (_activeMechanics.Contains(ElementTypes.Cage))
					{
						List<GameEntity> cages = _bufferEntities.FindAll(x => x.elementType.Value == ElementTypes.Cage);
						countChild = cages.FindAll((x) => x.hasCage && x.hasChild && x.child.Value.Type == settingsElements.type)
							.Count;
					}

					// For example, 1 on the board, 2 already queued and 0 in cages gives a countEl
					// of 3.
					countEl += countMinLimits + countChild;

					LevelGoalInfo levelGoalInfo =
						_services.LevelController.LevelGoal.Find(x => x.Type == settingsElements.type);
					
					// Goal types are topped up to their goal count, using the instant count for
					// fly goals, and capped by maxCount. With a goal of 3 and 1 on the board, the
					// next two slots each queue one and then this stops. The continue skips the
					// totalCount branch.
					if (countEl < settingsElements.maxCount && levelGoalInfo != null)
					{
						var limit = levelGoalInfo.IsFlyGoal
							? levelGoalInfo.CountGoalInstant
							: levelGoalInfo.CountGoal;
						if (limit > countEl)
						{
							// Obstacle colors use a uniform index over the weighted list, so they
							// still follow the percents.
							int value = UnityEngine.Random.Range(0, _rndColor.Count);
							optionColor = _rndColor[value].color;
							element = new Element(settingsElements.type, optionColor, 1);
							minLimitsElementToFill.Add(element);
							continue;
						}
					}

					// Otherwise a type is queued while its count stays under both maxCount and
					// totalCount and while _createdElements for that type stays below totalCount.
					if (settingsElements.totalCount > 0 &&
					    countEl < settingsElements.maxCount && settingsElements.totalCount > countEl)
					{
						if (!_createdElements.ContainsKey(settingsElements.type) ||
						    settingsElements.totalCount > _createdElements[settingsElements.type])
						{
							int value = UnityEngine.Random.Range(0, _rndColor.Count);
							optionColor = _rndColor[value].color;
							element = new Element(settingsElements.type, optionColor, 1);
							
							if (!_createdElements.ContainsKey(settingsElements.type))
							{
								_createdElements.Add(settingsElements.type,1);
							}
							else
							{
								_createdElements[settingsElements.type]++;
							}
							minLimitsElementToFill.Add(element);
						}
					}
				}
			}


			// Second step: visits every slot once in random order by drawing from a shrinking
			// index list, so queued obstacles land on random slots.
			List<int> indexesIntBoard = new List<int>();

			for (var i = 0; i < _randomElementInfo.Count; i++)
			{
				indexesIntBoard.Add(i);
			}

			while (indexesIntBoard.Count > 0)
			{
				var indexIndexesIntBoard = UnityEngine.Random.Range(0, indexesIntBoard.Count);

				var randomElementInfo = _randomElementInfo[indexesIntBoard[indexIndexesIntBoard]];


				if (_services.LevelConfig.LevelOptions().ObstacleSettings != null)
				{
					// The dynamic option for the slot's column decides what may go there; its
					// first element type is matched against the queue.
					DynamicOptions dynamicOption = _services.LevelConfig.LevelOptions().DynamicOption.Find(
						x => x.column == randomElementInfo.Colum);

					List<SettingsElements> lsSettingsElements =
						_services.LevelConfig.LevelOptions().ObstacleSettings;

					
					if (lsSettingsElements.Count > 0)
					{
						// Takes a random queued element of the column's first allowed type and
						// removes it from the queue.
						if (dynamicOption.elements != null &&
						    minLimitsElementToFill.Count > 0 &&
						    minLimitsElementToFill.Find((x) => x.Type == dynamicOption.elements[0]) != null)
						{
							List<Element> argetElement =
								minLimitsElementToFill.FindAll((x) => x.Type == dynamicOption.elements[0]);

							int indexArgetElement = UnityEngine.Random.Range(0, argetElement.Count);

							randomElementInfo.Element = new Element(argetElement[indexArgetElement].Type,
								argetElement[indexArgetElement].Color, 1);
							minLimitsElementToFill.Remove(argetElement[indexArgetElement]);
						}

						// A column whose first allowed type is None accepts any queued element.
						if (dynamicOption.elements != null &&
						    minLimitsElementToFill.Count > 0 &&
						    dynamicOption.elements[0] == ElementTypes.None)
						{
							int indexArgetElement = UnityEngine.Random.Range(0, minLimitsElementToFill.Count);
							randomElementInfo.Element = new Element(minLimitsElementToFill[indexArgetElement].Type,
								minLimitsElementToFill[indexArgetElement].Color, 1);
							minLimitsElementToFill.RemoveAt(indexArgetElement);
						}
					}

					// Slots that are still empty get a plain cell. Columns without an element list
					// use GerColor; other columns use the level color config list when it has
					// entries, and GerColor otherwise.
					if (dynamicOption.elements == null && randomElementInfo.Element == null)
					{
						ElementColors optionColor = GerColor().color;
						randomElementInfo.Element = new Element(ElementTypes.Cell, optionColor, 1);
					}
					else if (randomElementInfo.Element == null)
					{
						if (dynamicOption.elements != null && _rndColorConfig.Count > 0)
						{
							// Uses a uniform index over the weighted list built from the level
							// color config.
							int valueIndex = UnityEngine.Random.Range(0, _rndColorConfig.Count);
							ElementColors optionColor = _rndColorConfig[valueIndex].color;
							randomElementInfo.Element = new Element(ElementTypes.Cell, optionColor, 1);
						}
						else
						{
							ElementColors optionColor = GerColor().color;
							randomElementInfo.Element = new Element(ElementTypes.Cell, optionColor, 1);
						}
					}
				}
				else
				{
					ElementColors optionColor = GerColor().color;
					randomElementInfo.Element = new Element(ElementTypes.Cell, optionColor, 1);
				}

				// Removes the visited index; queued elements that are still unplaced at the end
				// are dropped along with the local list.
				indexesIntBoard.Remove(indexesIntBoard[indexIndexesIntBoard]);
			}
		}
	}
}
