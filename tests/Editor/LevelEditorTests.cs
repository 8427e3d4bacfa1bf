using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DorbeRo.Match2Editor;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tests.Editor
{
    public class LevelEditorTests
    {
        private static void Set(object target, string field, object value)
        {
            var type = target.GetType();
            FieldInfo f = null;
            for (; f == null && type != null; type = type.BaseType)
                f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(target, value);
        }

        /// <summary>Adds a behaviour whose serialized lists start empty, as a scene would give them.</summary>
        private static T Add<T>(GameObject go) where T : Component
        {
            var c = go.AddComponent<T>();
            for (var type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                        f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
            return c;
        }

        private static GameObject Child(GameObject root, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(root.transform);
            return go;
        }

        private GameObject _root, _prefabs;
        private FieldController _field;
        private DataLevelConfig _data;
        private ChooseColor _colors;

        /// <summary>The editor's scene: its episode list, field, palette and settings panels.</summary>
        private LevelSettings[] OpenEditor()
        {
            var root = _root = new GameObject("Editor");
            root.SetActive(false);
            var editor = Add<EditorController>(root);

            // Prefabs sit under an inactive holder, out of the scene, as prefab assets do.
            var prefabs = _prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var levelItem = Child(prefabs, "Level");
            levelItem.AddComponent<Toggle>();
            Add<LevelSettings>(levelItem);
            var episodes = Add<EpisodeControll>(Child(root, "Episodes"));
            Set(episodes, "_baseItem", levelItem);

            var cell = Child(prefabs, "Cell");
            var cellView = Add<ItemCell>(cell);
            cellView.multiCellDrop.enabled = cellView.goalEnd.enabled = false;
            cellView.multiCellDrop.name = "MCD";
            Add<UseItem>(cell);
            var field = _field = Add<FieldController>(Child(root, "Field"));
            Set(field, "_baseItem", cell);

            var brick = Child(root, "Brick");
            Add<PreferencesTakeItem>(brick).preferences = new PreferencesTakeItemBase
            {
                type = EnumsGame.TypeItem.obstacle, typeObstacle = EnumsGame.TypeObstacle.Brick, isManyLayers = true, numberLayer = 2
            };
            Add<TakeItem>(brick);
            var line = Child(root, "Line");
            Add<PreferencesTakeItem>(line).preferences = new PreferencesTakeItemBase { type = EnumsGame.TypeItem.booster, typePowerUp = EnumsGame.TypePowerUP.lineHor, baseSprite = Resources.Load<Sprite>("Line") };
            Add<TakeItem>(line);

            Add<ElementColorChooseControlInStart>(Child(root, "Colors"));
            var data = _data = Add<DataLevelConfig>(Child(root, "Data"));
            Set(data, "_field", field);
            Set(data, "_episodes", episodes);
            Set(data, "_colorGroups", Add<ColorGroupControll>(Child(root, "Groups")));
            Set(data, "_levelAbility", Add<LevelAbility>(Child(root, "Ability")));
            var colors = _colors = Add<ChooseColor>(Child(root, "ColorOption"));
            // The colour panel's toggles, one a colour, each with its share.
            foreach (var color in new[] { EnumsGame.TypeColors.red, EnumsGame.TypeColors.blue, EnumsGame.TypeColors.green, EnumsGame.TypeColors.yellow })
            {
                var toggle = Child(colors.gameObject, color.ToString());
                Set(toggle.AddComponent<ColorEnum>(), "_color", color);
                ((List<BaseToogleItem.OptionToogleInput>)typeof(BaseToogleItem).GetField("_optionsToogleInput", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(colors))
                    .Add(new BaseToogleItem.OptionToogleInput { toggle = toggle.AddComponent<Toggle>(), input = Child(toggle, "Share").AddComponent<InputField>() });
            }
            Set(data, "_colorOption", colors);
            // The drop panel: one a column of the field.
            Set(data, "_dynamicDrops", Enumerable.Range(0, 9).Select(i => Add<ItemDymanicDrop>(Child(root, "Drop_" + i))).ToList());
            // The goals panel: a row for red cells.
            var goalRow = System.Activator.CreateInstance(typeof(DataLevelConfig).GetNestedType("GoalCount", BindingFlags.NonPublic));
            goalRow.GetType().GetField("goal").SetValue(goalRow, new GoalLevel { type = "cell", color = "red" });
            goalRow.GetType().GetField("count").SetValue(goalRow, Child(root, "RedGoal").AddComponent<InputField>());
            ((System.Collections.IList)typeof(DataLevelConfig).GetField("_goals", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(data)).Add(goalRow);
            Set(data, "_colorConfig", Add<ColorConfigSettings>(Child(root, "ColorConfig")));
            Set(data, "_colorConditions", Add<ColorConditionsSettings>(Child(root, "Conditions")));
            Set(data, "_powerUp", Add<ChoosePowerUpLine>(Child(root, "PowerUp")));
            Set(data, "_obstacleSettings", Add<IndividualSettingsObstacle>(Child(root, "Obstacles")));
            Set(data, "_complexity", Add<ComplexityLevelController>(Child(root, "Complexity")));
            Set(data, "_changeInfo", Add<LevelChangeInfoController>(Child(root, "ChangeInfo")));
            root.SetActive(true);
            FrameLoop.Run(2);
            return root.GetComponentsInChildren<LevelSettings>();
        }

        /// <summary>Also drops what the editor saved (its own files and the levels it writes for the game, which the game's loader reads first)
        /// and puts the board's level reader back as it was.</summary>
        [TearDown]
        public void CloseEditor()
        {
            Object.Destroy(_root);
            Object.Destroy(_prefabs);
            FrameLoop.Run(1);
            foreach (var saved in new[] { "Json", "LevelEditor" })
                if (System.IO.Directory.Exists(System.IO.Path.Combine(Application.persistentDataPath, saved)))
                    System.IO.Directory.Delete(System.IO.Path.Combine(Application.persistentDataPath, saved), true);
            Match2.Config.MatchConfig.DisablePowerupsCombination(new List<Match2.PowerUp>());
            Tests.Match2Board.BoardWaits.ForgetLevelReader();
        }

        [Test]
        public void EditedLevelIsSavedAndOpensAgainWithItsFieldAndSettings()
        {
            var levels = OpenEditor();
            var field = _field;
            var data = _data;
            var brick = _root.transform.Find("Brick").gameObject;
            levels[1].SetActive();
            FrameLoop.Run(2);
            Assert.AreEqual("Episode_1_1", EditorController.currentConfigName);

            brick.GetComponent<TakeItem>().OnPointerClick(null);
            var target = field.transform.Find("[3_4]").gameObject;
            target.GetComponent<UseItem>().OnPointerClick(null);
            ((InputField)typeof(DataLevelConfig).GetField("_steps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(data)).text = "25";
            // The horizontal line's share typed in; leaving the field ends its edit.
            var horShare = _root.transform.Find("PowerUp/horPowerUp").GetComponent<InputField>();
            horShare.text = "30";
            horShare.onEndEdit.Invoke(horShare.text);
            data.SaveData();

            levels[0].SetActive();
            FrameLoop.Run(1);
            Assert.AreEqual(0, field.transform.Find("[3_4]").GetComponent<ItemCell>().preferences.Count);
            // A level with no shares of its own shows 50/50 and saves what it shows.
            Assert.AreEqual("50", horShare.text);
            data.SaveData();
            CollectionAssert.AreEqual(new[] { 50, 50 }, EditorDataConvert.Deserialize<LevelConfig>(EditorDataConvert.LoadData("Episode_1_0")).powerUp.Select(p => p.percent));
            levels[1].SetActive();
            FrameLoop.Run(1);

            var placed = field.transform.Find("[3_4]").GetComponent<ItemCell>().preferences.Single();
            Assert.AreEqual(EnumsGame.TypeObstacle.Brick, placed.typeObstacle);
            Assert.AreEqual(25, data.GetConfig().steps);

            // The game reads it too: Json/level_1 (episode 1, second level, index 1) in the board's format.
            var game = Newtonsoft.Json.JsonConvert.DeserializeObject<Match2.Data.LevelConfig>(System.IO.File.ReadAllText(
                System.IO.Path.Combine(Application.persistentDataPath, "Json", "level_1.json")));
            Assert.AreEqual(25, game.Moves.Basic);
            Assert.AreEqual(Match2.Data.ElementTypes.StaticBlocker, game.FillElements[4, 5].Type);
            Assert.AreEqual(2, game.FillElements[4, 5].CountValue);
        }

        [Test]
        public void PlayStartsTheEditedLevelOnTheBoard()
        {
            // A new user's game in the main state, the first level (index 0) open on its map: the level the editor plays is read there.
            var game = GameStarts.StartIntoMain();
            var context = game.Context;

            var levels = OpenEditor();
            levels[0].SetActive();
            FrameLoop.Run(2);
            _root.transform.Find("Line").GetComponent<TakeItem>().OnPointerClick(null);
            _field.transform.Find("[3_4]").GetComponent<UseItem>().OnPointerClick(null);
            foreach (var option in (List<BaseToogleItem.OptionToogleInput>)typeof(BaseToogleItem).GetField("_optionsToogleInput", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_colors))
            {
                option.toggle.isOn = true;
                option.input.text = "25";
            }
            _root.transform.Find("RedGoal").GetComponent<InputField>().text = "10";
            ((InputField)typeof(DataLevelConfig).GetField("_steps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_data)).text = "20";
            _data.SaveData();
            _root.AddComponent<PlayChooseLevel>().PlayCurrentLevel();
            FrameLoop.Run(120);

            // The board plays the edited level, the game's first (index 0): its cells in the four colours and the line power-up put on it.
            Assert.AreEqual(0, Match2.Match2Events.CurrentLevel);
            Assert.AreEqual(DorbeRo.Managers.GameFlowStates.Idle, context.Get<DorbeRo.Managers.IGameStateFlowManager>().State);
            var board = Contexts.sharedInstance.game.GetEntities().Where(e => e.hasElementType).ToList();
            Assert.AreEqual(Match2.Data.ElementTypes.LineHor, board.Single(e => e.elementType.Value != Match2.Data.ElementTypes.Cell).elementType.Value);
            CollectionAssert.AreEquivalent(new[] { Match2.Data.ElementColors.Red, Match2.Data.ElementColors.Blue, Match2.Data.ElementColors.Green, Match2.Data.ElementColors.Yellow },
                board.Where(e => e.hasColor).Select(e => e.color.Value).Distinct());
            Assert.AreEqual(10, Match2.Match2Events.LevelGoal.Single().CountGoal);
            // Each column has its drop entry, which the board's refill reads.
            Assert.AreEqual(9, Match2.Services.LevelConfigService.Instance.LevelOptions().DynamicOption.Count);
            context.Get<Match2.Managers.Match2Manager>().DisposeMatch2();
            GameStarts.Stop(game);
            GameStarts.ForgetSaves();
        }
    }
}
