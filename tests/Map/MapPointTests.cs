using System.Collections.Generic;
using System.Reflection;
using NUnit.Framework;
using Traveling.Managers.Map;
using Traveling.UI.Map;
using UnityEngine;

namespace Tests.Map
{
    public class MapPointTests
    {
        private static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        [Test]
        public void AClosedPointShowsTheLockedSpriteAndAnOpenedOneTheOpenedSprite()
        {
            var go = new GameObject("Point");
            var view = go.AddComponent<MapPointView>();
            var sprites = new MapPointView.SpritesProperties();
            Sprite locked = new Sprite(), opened = new Sprite(), passed = new Sprite();
            SetField(sprites, "locked", locked);
            SetField(sprites, "opened", opened);
            SetField(sprites, "passed", passed);
            SetField(view, "_sprites", sprites);
            SetField(view, "_animations", new MapPointView.AnimationsProperties());
            SetField(view, "_stars", new List<MapPointView.StarProperties>());
            var renderer = (SpriteRenderer)view.GetType().GetField("_renderer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);

            var mediator = new MapPointMediator();
            mediator.Update(view, new MapPoint(null, new MapPointProgress { State = MapPointStates.Closed, LevelVisibleNumber = 2 }));
            Assert.AreSame(locked, renderer.sprite);
            mediator.Update(view, new MapPoint(null, new MapPointProgress { State = MapPointStates.Opened, LevelVisibleNumber = 2 }));
            Assert.AreSame(opened, renderer.sprite);

            Object.Destroy(go);
        }
    }
}
