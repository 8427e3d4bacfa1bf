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

        [Test]
        public void EditedLevelIsSavedAndOpensAgainWithItsFieldAndSettings()
        {
            var root = new GameObject("Editor");
            root.SetActive(false);
            var editor = Add<EditorController>(root);

            // Prefabs sit under an inactive holder, out of the scene, as prefab assets do.
            var prefabs = new GameObject("Prefabs");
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
            var field = Add<FieldController>(Child(root, "Field"));
            Set(field, "_baseItem", cell);

            var brick = Child(root, "Brick");
            Add<PreferencesTakeItem>(brick).preferences = new PreferencesTakeItemBase
            {
                type = EnumsGame.TypeItem.obstacle, typeObstacle = EnumsGame.TypeObstacle.Brick, isManyLayers = true, numberLayer = 2
            };
            Add<TakeItem>(brick);

            Add<ElementColorChooseControlInStart>(Child(root, "Colors"));
            var data = Add<DataLevelConfig>(Child(root, "Data"));
            Set(data, "_field", field);
            Set(data, "_episodes", episodes);
            Set(data, "_colorGroups", Add<ColorGroupControll>(Child(root, "Groups")));
            Set(data, "_levelAbility", Add<LevelAbility>(Child(root, "Ability")));
            Set(data, "_colorOption", Add<ChooseColor>(Child(root, "ColorOption")));
            Set(data, "_colorConfig", Add<ColorConfigSettings>(Child(root, "ColorConfig")));
            Set(data, "_colorConditions", Add<ColorСonditionsSettings>(Child(root, "Conditions")));
            Set(data, "_powerUp", Add<ChoosePowerUpLine>(Child(root, "PowerUp")));
            Set(data, "_obstacleSettings", Add<IndividualSettingsObstacle>(Child(root, "Obstacles")));
            Set(data, "_complexity", Add<ComplexityLevelController>(Child(root, "Complexity")));
            Set(data, "_changeInfo", Add<LevelChangeInfoController>(Child(root, "ChangeInfo")));
            root.SetActive(true);
            FrameLoop.Run(2);

            var levels = root.GetComponentsInChildren<LevelSettings>();
            levels[1].SetActive();
            FrameLoop.Run(2);
            Assert.AreEqual("Episode_1_1", EditorController.currentConfigName);

            brick.GetComponent<TakeItem>().OnPointerClick(null);
            var target = field.transform.Find("[3_4]").gameObject;
            target.GetComponent<UseItem>().OnPointerClick(null);
            ((InputField)typeof(DataLevelConfig).GetField("_steps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(data)).text = "25";
            data.SaveData();

            levels[0].SetActive();
            FrameLoop.Run(1);
            Assert.AreEqual(0, field.transform.Find("[3_4]").GetComponent<ItemCell>().preferences.Count);
            levels[1].SetActive();
            FrameLoop.Run(1);

            var placed = field.transform.Find("[3_4]").GetComponent<ItemCell>().preferences.Single();
            Assert.AreEqual(EnumsGame.TypeObstacle.Brick, placed.typeObstacle);
            Assert.AreEqual(25, data.GetConfig().steps);

            // The game reads it too: Json/level_2 (episode 1, second level) in the board's format.
            var game = Newtonsoft.Json.JsonConvert.DeserializeObject<Match2.Data.LevelConfig>(System.IO.File.ReadAllText(
                System.IO.Path.Combine(Application.persistentDataPath, "Json", "level_2.json")));
            Assert.AreEqual(25, game.Moves.Basic);
            Assert.AreEqual(Match2.Data.ElementTypes.StaticBlocker, game.FillElements[4, 5].Type);
            Assert.AreEqual(2, game.FillElements[4, 5].CountValue);
            Object.Destroy(root);
            Object.Destroy(prefabs);
            FrameLoop.Run(1);
        }
    }
}
