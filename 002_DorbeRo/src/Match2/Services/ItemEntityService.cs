/*
 * Builds the items of a tile-matching board as Entitas game entities, most of them paired with a
 * view from the item view pool. A typical builder tags the view's entity with board flags and
 * components, places the view on screen, then registers the entity at its grid cell. CreateElement
 * is the level-loading dispatcher: it maps an Element's type to one of these builders and records
 * the cell in the shared _busy list. A cell stays with one entity because each builder first
 * detaches whichever entity holds that ItemPosition, then adds the new one. Items spanning 2x2
 * cells keep one anchor with the view plus three view-less cell entities, linked by Parent and
 * Childs. PushEntity returns views to the pool and reports daily-task progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Entitas.Unity;
using Match2.Data;
using Match2.Infrastructure;
using Match2.Infrastructure.Audio;
using Match2.System;
using Match2.Views;
using UnityEngine;

namespace Match2.Services
{
    public class ItemEntityService : BaseService
    {
        /// <summary>
        /// Combined with a colour's enum name and lowercased to name the sprites shown inside boxes
        /// of sweets, both here and in CreateSameBoxOfSweets.
        /// </summary>
        private const string SpritePrefix = "Lamp_";
        /// <summary>
        /// Appended after the lowercased detonator sprite name, not put in front of it, to load the
        /// handle sprite.
        /// </summary>
        private const string HandleSpritePrefix = "_handle";

        /// <summary>
        /// Grid cells, as column/row vectors. They include the extra cells that 2x2 items cover
        /// beyond their anchor, plus the cells CreateElement records for anchors. It is public, so
        /// other code can read it. Code in this class only appends to it. CreateElement checks x
        /// and y before adding most anchor entries, while the 2x2 builders add their covered cells
        /// without such a check.
        /// </summary>
        public List<ListBusy> _busy = new List<ListBusy>();

        public ItemEntityService()
        {
        }

        /// <summary>
        /// Builds a 2x2 box that holds level colours: an anchor entity with the view at (x, y) and
        /// three view-less cell entities at (x+1, y), (x+1, y+1) and (x, y+1), all notMovable, each
        /// naming the anchor as Parent. Any entity that already holds one of these four positions
        /// loses its ItemPosition first, so the position lookup keeps returning one entity per
        /// cell. ValidateGradationBoxOfSweets settles the box's colour list and remaining count at
        /// the end.
        /// </summary>
        public GameEntity CreateBoxOfSweets(int x, int y, int gradation, Vector2 localPos = default(Vector2))
        {
            GameEntity block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            // The gradation argument is replaced by the number of colour options in the level
            // config. With options Red, Blue and Green the box starts at 3 whatever the caller
            // passed, so the 4 from CreateElement has no effect.
            gradation =_services.LevelConfig.LevelOptions().ColorOption.Count;
            
            // The view comes from the item view pool by lowercased type name. The entity is
            // reached through the view's EntityLink, so it already exists before any component is
            // added to it.
            BaseItemView view = _services.ItemViews.Pool.Create(ElementTypes.BoxOfSweets.ToString().ToLower());
            GameEntity entity = (GameEntity) view.EntityLink.entity;
            
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.BoxOfSweets);
            
            // Starts with no colour list and colour None; ValidateGradationBoxOfSweets later
            // writes ContainColors from the level's colours.
            entity.AddBoxOfSweets(null, ElementColors.None);

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            // SetLocalPosition looks the view up again through the pool by entity and adds
            // ItemLocalPosition, so it runs once on a fresh entity. With the default localPos the
            // view moves to the board coordinates of the cell.
            SetLocalPosition(x, y, localPos, entity);
            // Sorting order is minus the row, so an item in row 3 draws at -3, beneath an item in
            // row 1 at -1.
            view.Order = -y;
             entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(gradation);
            entity.AddSize(2, 2);


            // Covered cells get no view, only position, element type, gradation and a Parent link;
            // code that reaches the box from a covered cell follows Parent to the anchor. Rows
            // grow downward on screen, so y+1 is the row under the anchor.
            GameEntity cell1 = _contexts.game.CreateEntity();
            cell1.ReplaceGameBoardElement(TypeCell.notMovable);
            cell1.AddElementType(ElementTypes.BoxOfSweets);
            
             block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x+1, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            cell1.AddItemPosition(new Vector2Int(x+1, y));
            cell1.AddGradation(gradation);
            cell1.AddParent(entity);
            // Each covered cell goes into _busy; the anchor cell itself is added by CreateElement
            // when the box comes from level data.
            _busy.Add(new ListBusy(new Vector2(x + 1, y)));

            GameEntity cell2 = _contexts.game.CreateEntity();
            cell2.ReplaceGameBoardElement(TypeCell.notMovable);
            cell2.AddElementType(ElementTypes.BoxOfSweets);
            
             block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x+1, y+1));
            if (block!=null){
                block.RemoveItemPosition();
            }
            cell2.AddItemPosition(new Vector2Int(x+1, y + 1));
            cell2.AddGradation(gradation);
            cell2.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x + 1, y + 1)));

            
            GameEntity cell3 = _contexts.game.CreateEntity();
            cell3.ReplaceGameBoardElement(TypeCell.notMovable);
            cell3.AddElementType(ElementTypes.BoxOfSweets);
            
             block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y+1));
            if (block!=null){
                block.RemoveItemPosition();
            }
            cell3.AddItemPosition(new Vector2Int(x, y + 1));
            cell3.AddGradation(gradation);
            cell3.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x, y + 1)));

            
            var childs = new List<GameEntity>();
            childs.Add(cell1);
            childs.Add(cell2);
            childs.Add(cell3);

            // The anchor lists its cells in creation order: right, lower-right, lower.
            entity.AddChilds(childs);
            
            
            // Runs last because it reads gradation.RemainingCount, set above, and needs the view
            // to be known to the pool so it can show the colour items.
            ValidateGradationBoxOfSweets(entity);

            return entity;
        }

        /// <summary>
        /// Chooses the colours a box shows: the level's distinct colour options, capped at the
        /// box's remaining count. It then shows their sprites on the view and writes both the
        /// colour list and the trimmed count back to the entity.
        /// </summary>
        private void ValidateGradationBoxOfSweets(GameEntity box)
        {
            // Duplicate colours in the options collapse to one key, so ColorOption entries Red,
            // Blue, Red give two sprites.
            Dictionary<ElementColors, Sprite> levelColorSprites = new Dictionary<ElementColors, Sprite>();
            foreach (var optionColor in _services.LevelConfig.LevelOptions().ColorOption)
            {
                if (!levelColorSprites.ContainsKey(optionColor.color))
                {
                    levelColorSprites.Add(optionColor.color, GetSprite(optionColor.color));
                }
            }

            // Takes the first RemainingCount colours in the dictionary's enumeration. Traced with
            // options Red, Blue, Red: CreateBoxOfSweets set RemainingCount to 3, the dictionary
            // holds 2 colours, both pass the iteration < 3 test, and RemainingCount becomes 2
            // below.
            Dictionary<ElementColors, Sprite> boxColorSprites = new Dictionary<ElementColors, Sprite>();
            int iteration = 0;
            foreach (var itemBox in levelColorSprites)
            {
                if (iteration<box.gradation.RemainingCount)
                {
                    boxColorSprites.Add(itemBox.Key, itemBox.Value);
                }

                iteration++;
            }
            
            // The as cast gives null when the pooled view is not a BoxOfSweetsView, and the
            // SetItems call then throws NullReferenceException.
            BoxOfSweetsView view = _services.ItemViews.Pool.Get(box) as BoxOfSweetsView;
            view.SetItems(boxColorSprites);

            box.boxOfSweets.ContainColors = boxColorSprites.Keys.ToList();
            // The count becomes the number of colours actually shown, so it cannot exceed the
            // distinct colours in the level options.
            box.gradation.RemainingCount = boxColorSprites.Count;
        }

        /// <summary>
        /// Builds the sprite name from the prefix and the colour's enum name, lowercased:
        /// ElementColors.Red gives "lamp_red".
        /// </summary>
        private Sprite GetSprite(ElementColors color)
        {
            string spriteName = SpritePrefix + color;
            return _services.Sprite.GetSprite(spriteName.ToLower());
        }

        /// <summary>
        /// Builds a movable busy-cell item that carries the move count from element.CountValue and
        /// shows that count as text on its view.
        /// </summary>
        public GameEntity CreateAdditionalMoves(int x, int y, Element element,
            Vector2 localPos = default(Vector2))
        {
            BaseItemView view = _services.ItemViews.Pool.Create(ElementTypes.AdditionalMoves.ToString().ToLower());
            GameEntity entity = view.Entity;
            
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.AdditionalMoves);
            entity.AddAdditionalMoves(element.CountValue);
            view.Order = -y;
            
            // Throws when the view registered for this type is not an AdditionalMovesView, before
            // any position is set.
            AdditionalMovesView viewType = view as AdditionalMovesView;
            if (viewType == null)
            {
                throw new NullReferenceException("View for AdditionalMoves element not found!");
            }
            viewType.AdditionalMovesCountText = element.CountValue.ToString();

            // The position is set before the old occupant is detached. SetLocalPosition only
            // touches ItemLocalPosition, so this order does not affect the grid lookup.
            SetLocalPosition(x, y, localPos, entity);

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }
        
        /// <summary>
        /// Builds a notMovable cage at (x, y) that may hold a child element, shown as a preview
        /// object inside the cage view. The entity keeps the cage's own gradation from
        /// element.Generations. It separately keeps the child's gradation from GetChildGradation,
        /// which is 0 when there is no child.
        /// </summary>
        private GameEntity CreateCage(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            CageView view = _services.ItemViews.Pool.Create(element.Type.ToString().ToLower()) as CageView;
            GameEntity entity = (GameEntity) view.EntityLink.entity;

            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(element.Type);
            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(element.Generations);
            entity.AddCage(false);
            // A cage over a ColoredCrate of 2 generations gets CageChildGradation 2. Over a plain
            // Cell it gets 0, and over a ColoredBall2 it gets 1.
            entity.AddCageChildGradation(element.ChildElement != null ? GetChildGradation(element.ChildElement) : 0, false);

            SetLocalPosition(x, y, localPos, entity);

            var child = element.ChildElement;
            if (child != null)
            {
                // Power-up children use the power-up prefab names: Bomb maps to radialbomb, both
                // line types to linepowerup, and ColorBomb to colorcompass. Every other type uses
                // its lowercased type name.
                var childPrefabName = child.Type.ToString().ToLower();
                switch (child.Type)
                {
                    case ElementTypes.Bomb:
                        childPrefabName = PowerUp.RadialBomb.ToString().ToLower();
                        break;
                    case ElementTypes.LineHor:
                        childPrefabName = PowerUp.LinePowerUp.ToString().ToLower();
                        break;
                    case ElementTypes.LineVert:
                        childPrefabName = PowerUp.LinePowerUp.ToString().ToLower();
                        break;
                    case ElementTypes.ColorBomb:
                        childPrefabName = PowerUp.ColorCompass.ToString().ToLower();
                        break;
                }

                // Any exception from here to SetPreviewElement, such as a missing prefab or a
                // failed view cast, is caught and logged with the prefab name. The cage is still
                // returned, possibly without a preview. AddChild runs first, so the child is
                // already on the entity when a later step fails.
                try
                {
                    entity.AddChild(child);

                    GameObject childPrefab = _services.Prefab.GetPrefab(childPrefabName);
                    BaseItemView previewChild = UnityEngine.Object
                        .Instantiate(childPrefab)
                        .GetComponent<BaseItemView>();

                    // A random colour is resolved once and written into the child Element itself,
                    // so later reads of child.Color see the chosen colour instead of Rnd.
                    if (child.Color == ElementColors.Rnd)
                    {
                        child.Color = _services.RandomService.GerColor().color;
                    }

                    if (child.Color != ElementColors.None)
                    {
                        // Type and colour names are joined and lowercased: a Red Cell child loads
                        // "cellred". With colour None the prefab's own sprite stays.
                        string childSpriteName = $"{child.Type}{child.Color}".ToLower();
                        previewChild.Sprite = _services.Sprite.GetSprite(childSpriteName);
                    }

                    // Per-type setup of the preview: the butterfly stage, the crate sprites and
                    // idle stage, a smaller scale for chocolate, or the move count text.
                    switch (child.Type)
                    {
                            case ElementTypes.StaticBlocker:
                                ButterflyView butterflyView = previewChild as ButterflyView;
                                butterflyView.SetActiveCondition(child.Generations);
                                break;
                            case ElementTypes.ColoredCrate:
                                ColoredCrateView childView = previewChild as ColoredCrateView;
                                var color = child.Color;
                                if (color == ElementColors.Rnd)
                                {
                                    color = _services.RandomService.GerColor().color;
                                }

                                // Loads the two crate sprite frames, named by colour and index: a
                                // Blue crate loads "coloredcrateblue_0" and "coloredcrateblue_1".
                                for (var i = 0; i < 2; i++)
                                {
                                    string childSpriteName = $"{ElementTypes.ColoredCrate}{color}_{i}";
                                    childView.AnimationSprites[i].sprite = _services.Sprite.GetSprite(childSpriteName.ToLower());
                                }

                                previewChild.Animation = "Idle" + child.Generations;
                                break;
                            case ElementTypes.Chocolate:
                                previewChild.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                                break;
                            case ElementTypes.AdditionalMoves:
                                var additionalMovesChild = previewChild as AdditionalMovesView;
                                if (additionalMovesChild != null)
                                {
                                    // The count text is read from the outer element's
                                    // ChildElement, the same object as child.
                                    additionalMovesChild.AdditionalMovesCountText = element.ChildElement.CountValue.ToString();
                                }
                                break;
                    }
                    
                    view.SetPreviewElement(previewChild);
                    
                }
                catch 
                {
                    UnityEngine.Debug.LogError("childPrefabName " + childPrefabName);
                }
            }
            
            // The view's active condition and idle animation follow the cage's own gradation: with
            // 2 generations the animation state is "Idle2".
            view.Order = -y;
            view.SetActiveCondition(entity.gradation.RemainingCount);
                
            
            view.Animation = "Idle" + element.Generations;
            
            return entity;
        }
        
        /// <summary>
        /// Returns the gradation stored for a caged child. Types that have stages return their own
        /// Generations. ColoredBall2 returns 1, the same value CreateColoredBall2 gives it. Every
        /// other type returns 0.
        /// </summary>
        private int GetChildGradation(Element child)
        {
            if (child.Type == ElementTypes.StaticBlocker ||
                child.Type == ElementTypes.ColoredCrate ||
                child.Type == ElementTypes.Clock ||
                child.Type == ElementTypes.Clay ||
                child.Type == ElementTypes.ClayEmpty ||
                child.Type == ElementTypes.SuitCase)
            {
                return child.Generations;
            }

            if (child.Type == ElementTypes.ColoredBall2)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Builds a movable clay item at (x, y) with a gradation, a neighbour model and a previous
        /// position. An optional child is shown as a preview inside the clay view.
        /// </summary>
        public GameEntity CreateClay(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            // A ClayAim element is turned inside out: its child becomes the element built here,
            // and the ClayAim becomes that child's child. Traced: ClayAim{child: Clay gen 2}
            // becomes Clay gen 2{child: ClayAim}, which then takes the ClayAim preview branch
            // below. The Element objects passed in are changed in place. A ClayAim without a child
            // leaves element null, and the next line then throws NullReferenceException.
            if (element.Type == ElementTypes.ClayAim)
            {
                var clayAim = element;
                element = element.ChildElement;

                element.ChildElement = clayAim;
                clayAim.ChildElement = null;
            }
            
            ClayView view =  _services.ItemViews.Pool.Create(ElementTypes.Clay.ToString().ToLower()) as ClayView;
            GameEntity entity = (GameEntity) view.EntityLink.entity;
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddElementType(element.Type);
            // The clay gradation flag starts false, and ItemPreviousPosition below starts equal to
            // the current cell, so a comparison of the two positions first sees no move.
            entity.AddClayGradation(false);
            entity.AddClayNeighborsModel(new ClayNeighborsModel());
            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(element.Generations);
            entity.AddItemPreviousPosition(new Vector2Int(x, y));
            SetLocalPosition(x, y, localPos, entity);

            var child = element.ChildElement;
            if (child != null)
            {
                var childPrefabName = child.Type.ToString().ToLower();
                switch (child.Type)
                {
                    case ElementTypes.Bomb:
                        childPrefabName = PowerUp.RadialBomb.ToString().ToLower();
                        break; 
                    case ElementTypes.LineHor:
                        childPrefabName = PowerUp.LinePowerUp.ToString().ToLower();
                        break; 
                    case ElementTypes.LineVert:
                        childPrefabName = PowerUp.LinePowerUp.ToString().ToLower();
                        break; 
                    case ElementTypes.ColorBomb:
                        childPrefabName = PowerUp.ColorCompass.ToString().ToLower();
                        // Here only ColorBomb children resolve a random colour. It is written into
                        // the Element and picks the colour wheel sprite below.
                        if (child.Color == ElementColors.Rnd)
                        {
                            child.Color = _services.RandomService.GerColor().color;
                        }
                        break;
                }
                
                entity.AddChild(child);
                
                BaseItemView previewChild = null;
                // A ClayAim preview comes from the prefab view pool. Other previews are new
                // instances of their prefab, scaled to 85 percent.
                if (child.Type == ElementTypes.ClayAim)
                {
                    previewChild =  _services.PrefabViews.Pool.Pop(PrefabType.ClayAim);
                }
                else
                {
                    GameObject childPrefab = _services.Prefab.GetPrefab(childPrefabName);
                    previewChild = UnityEngine.Object
                        .Instantiate(childPrefab)
                        .GetComponent<BaseItemView>();
                    previewChild.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                }
                
                switch (child.Type)
                {
                    case ElementTypes.ColorBomb:
                        ColorItemView spriteItem = previewChild as ColorItemView;
                        // Picks the wheel sprite the view holds for the colour; a colour outside
                        // these six keeps the prefab's sprite.
                        switch (child.Color)
                        {
                            case ElementColors.Blue:
                                spriteItem.Sprite = spriteItem.Color_Wheel_Blue;
                                break;
                            case ElementColors.Red:
                                spriteItem.Sprite = spriteItem.Color_Wheel_Red;
                                break;
                            case ElementColors.Yellow:
                                spriteItem.Sprite = spriteItem.Color_Wheel_Yellow;
                                break;
                            case ElementColors.Purple:
                                spriteItem.Sprite = spriteItem.Color_Wheel_Purple;
                                break;
                            case ElementColors.Orange:
                                spriteItem.Sprite = spriteItem.Color_Wheel_Orange;
                                break;
                            case ElementColors.Green:
                                spriteItem.Sprite = spriteItem.Color_Wheel_Green;
                                break;
                        }
                        break;
                    case ElementTypes.AdditionalMoves:
                        var additionalMovesChild = previewChild as AdditionalMovesView;
                        if (additionalMovesChild != null)
                        {
                            additionalMovesChild.AdditionalMovesCountText = element.ChildElement.CountValue.ToString();
                        }
                        break;
                }
               
                
                // The child's type goes to the view together with the preview.
                view.SetPreviewElement(previewChild, child.Type);
            }

            view.Order = -y;

            // The animation state joins the type, "Idle" and the generation: a Clay of 3
            // generations plays "ClayIdle3", and a ClayEmpty of 1 plays "ClayEmptyIdle1".
            view.Animation = $"{element.Type}Idle{element.Generations}";
            view.Type = element.Type.ToString();
            view.Gradation = element.Generations;

            return entity;
        }
        
        /// <summary>
        /// Builds a 2x2 detonator: the anchor at (x, y) with the view and colour, three child
        /// cells, and registration with the wall service. The detonator component stores
        /// element.TeleportIndex, the resolved colour and element.WallMatchCount, and the view
        /// shows that match count as text.
        /// </summary>
        public GameEntity CreateDetonator(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            var view = _services.ItemViews.Pool.Create(ElementTypes.Detonator.ToString().ToLower()) as DetonatorView;
            GameEntity entity = view.Entity;
            
            ElementColors color = element.Color;
            // Rnd resolves to a colour from RandomService; the resolved value is used both for the
            // component and for the sprite names.
            if (color == ElementColors.Rnd)
            {
                color = _services.RandomService.GerColor().color;
            }
            
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Detonator);
            entity.AddDetonator(element.TeleportIndex, color, element.WallMatchCount);
            entity.AddChild(element.ChildElement);
            
            view.Order = -y;
            
            SetLocalPosition(x, y, localPos, entity);
            entity.AddSize(2, 2);

            // These cells take ItemPosition without first detaching a current holder, unlike the
            // covered cells in the other 2x2 builders, so the three covered cells are expected to
            // be free of positioned entities here. Each child is isMovable while its board element
            // is notMovable.
            GameEntity cell1 = _contexts.game.CreateEntity();
            cell1.ReplaceGameBoardElement(TypeCell.notMovable);
            cell1.AddItemPosition(new Vector2Int(x + 1, y));
            cell1.isMovable = true;
            cell1.AddElementType(ElementTypes.Detonator);
            cell1.AddParent(entity);
                
            GameEntity cell2 = _contexts.game.CreateEntity();
            cell2.ReplaceGameBoardElement(TypeCell.notMovable);
            cell2.AddItemPosition(new Vector2Int(x + 1, y + 1));
            cell2.isMovable = true;
            cell2.AddElementType(ElementTypes.Detonator);
            cell2.AddParent(entity);
                
            GameEntity cell3 = _contexts.game.CreateEntity();
            cell3.ReplaceGameBoardElement(TypeCell.notMovable);
            cell3.AddItemPosition(new Vector2Int(x, y + 1));
            cell3.isMovable = true;
            cell3.AddElementType(ElementTypes.Detonator);
            cell3.AddParent(entity);
            
            var childs = new List<GameEntity>();
            childs.Add(cell1);
            childs.Add(cell2);
            childs.Add(cell3);
            entity.AddChilds(childs);
            
            // Covered cells enter _busy in the order lower-right, lower, right, which differs from
            // the Childs order.
            _busy.Add(new ListBusy(new Vector2(x + 1, y + 1)));
            _busy.Add(new ListBusy(new Vector2(x, y + 1)));
            _busy.Add(new ListBusy(new Vector2(x + 1, y)));
            
            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));

            // Sprite names come from the type and colour, lowercased, with "_handle" appended for
            // the handle: a Red detonator loads "detonatorred" and "detonatorred_handle".
            string spriteName = $"{ElementTypes.Detonator}{color}";
            view.SetDetonatorSprite(_services.Sprite.GetSprite(spriteName.ToLower()));
            view.SetDetonatorHandleSprite(_services.Sprite.GetSprite(spriteName.ToLower() + HandleSpritePrefix));
            view.SetMatchCounterValue(element.WallMatchCount.ToString());
            
            // Registration comes after ItemPosition is added, so the wall service receives a fully
            // placed entity.
            _services.WallService.AddDetonator(entity);

            return entity;
        }

        /// <summary>
        /// Builds no item view. The child's data goes to the wall service together with its cell,
        /// and the returned entity is a bare empty-cell placeholder with no ItemPosition.
        /// </summary>
        public GameEntity CreateDetonatorChild(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            _services.WallService.AddDetonatorChild(element, x, y);
            return CreateEmtyItemForBubble(x, y);
        }

        /// <summary>
        /// Builds a notMovable bubble generator at (x, y) that plays its "Idle" animation. The cell
        /// is cleared before the view is taken from the pool.
        /// </summary>
        public GameEntity CreateGeneratorBubble(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block != null)
            {
                block.RemoveItemPosition();
            }
            
            BaseItemView view = _services.ItemViews.Pool.Create(ElementTypes.GeneratorBubble.ToString().ToLower());
            GameEntity entity = view.Entity;
            
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.GeneratorBubble);
            view.Order = -y;

            SetLocalPosition(x, y, localPos, entity);

            entity.AddItemPosition(new Vector2Int(x, y));

            view.Animation = "Idle";
            return entity;
        }
        
        /// <summary>
        /// Builds a movable radial bomb power-up at pos, with the coordinates cast to ints. It
        /// plays the "Born" animation and starts the fuze sound. Fractions are truncated, so (2.9,
        /// 1.0) lands on cell (2, 1).
        /// </summary>
        public GameEntity CreateRadialBomb(Vector2 pos, Vector2 localPos = default(Vector2))
        {
            var x = (int) pos.x;
            var y = (int) pos.y;

            var powerUp = PowerUp.RadialBomb.ToString().ToLower();
            var spawnPowerUp = _services.ItemViews.Pool.Create(powerUp);
            spawnPowerUp.gameObject.SetActive(true);
            
            var entity = spawnPowerUp.Entity;
            // Clears whatever components the entity already carries so the Add calls that follow
            // do not meet existing ones; Entitas throws when a component is added twice.
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddPowerUp(false);
            entity.AddAsset(powerUp);
            entity.AddElementType(ElementTypes.Bomb);
            
            GameBoardComponent gameBoard = _contexts.game.gameBoard;
            // ItemLocalPosition first holds the view's old position and is then replaced by the
            // computed board position, so anything watching the component sees a replace to the
            // new value. With WidthItem 1, HeightItem 1 and LeftUpPosField (-3, 4), cell (2, 3)
            // maps to (-1, 1).
            entity.AddItemLocalPosition(spawnPowerUp.Position);
            spawnPowerUp.Position = new Vector3(x * gameBoard.WidthItem + gameBoard.LeftUpPosField.x,
                -y * gameBoard.HeightItem + gameBoard.LeftUpPosField.y);
            entity.ReplaceItemLocalPosition(spawnPowerUp.Position);

            entity.AddBomb(false);
            spawnPowerUp.Animation = "Born";
            
            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            entity.AddItemPosition(new Vector2Int(x, y));
            spawnPowerUp.Order = -y;

            // Played whenever a bomb is built this way, including when a level places one through
            // CreateElement.
            _services.SoundService.Play(SoundName.RadialPUFuze, 1f, true);
            
            return entity;
        }
        
        /// <summary>
        /// Builds a line power-up in the direction RandomService picks, placed in the position
        /// index.
        /// </summary>
        public GameEntity CrateLinePowerUpRandomDirection(Vector2 pos)
        {
            var direction = _services.RandomService.GetLinePowerUpDirection();
            return CreateLinePowerUp(pos, direction);
        }
        
        /// <summary>
        /// Builds a line power-up that is kept out of the position index, so
        /// GetEntityWithItemPosition does not find it at pos and the current occupant keeps the
        /// cell. The direction defaults to vertical.
        /// </summary>
        public GameEntity CreateCrossFireworkCreateLinePowerUp(Vector2 pos, Direction direction = Direction.Vertical)
        {
            return CreateLinePowerUp(pos, direction, false);
        }
        
        /// <summary>
        /// Builds a line power-up whose rocket component holds the direction and the start cell,
        /// given twice. For horizontal, the view's base and destroy transforms are turned 90
        /// degrees about z. When addItemPosition is true, the entity takes over the cell.
        /// </summary>
        public GameEntity CreateLinePowerUp(Vector2 pos, Direction direction = Direction.Vertical, bool addItemPosition = true)
        {
            var x = (int) pos.x;
            var y = (int) pos.y;

            var powerUp = PowerUp.LinePowerUp.ToString().ToLower();
            var spawnPowerUp = (LineBombView) _services.ItemViews.Pool.Create(powerUp);
            spawnPowerUp.gameObject.SetActive(true);
            
            var entity = spawnPowerUp.Entity;
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddPowerUp(false);
            entity.AddAsset(powerUp);
            
            GameBoardComponent gameBoard = _contexts.game.gameBoard;
            entity.AddItemLocalPosition(spawnPowerUp.Position);
            spawnPowerUp.Position = new Vector3(x * gameBoard.WidthItem + gameBoard.LeftUpPosField.x,
                -y * gameBoard.HeightItem + gameBoard.LeftUpPosField.y);
            entity.ReplaceItemLocalPosition(spawnPowerUp.Position);
            
            
            // Both branches add the same rocket data; they differ only in the extra 90-degree turn
            // for horizontal.
            if (direction == Direction.Horizontal)
            {
                entity.AddRocket(false, direction, new Vector2(x, y), new Vector2(x, y));
                spawnPowerUp.BaseTransform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                spawnPowerUp.DestroyTransform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                spawnPowerUp.BaseTransform.Rotate(new Vector3(0f, 0f, 90f));
                spawnPowerUp.DestroyTransform.Rotate(new Vector3(0f, 0f, 90f));
            }
            else
            {
                entity.AddRocket(false, direction, new Vector2(x, y), new Vector2(x, y));
                spawnPowerUp.BaseTransform.rotation = new Quaternion(0f, 0f, 0f, 0f);
                spawnPowerUp.DestroyTransform.rotation = new Quaternion(0f, 0f, 0f, 0f);
            }

            spawnPowerUp.Animation = "Born";

            if (addItemPosition)
            {
                var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
                if (blockOld != null)
                {
                    blockOld.RemoveItemPosition();
                    // A rocket that loses the cell gets NowPosition set to it, so it still holds
                    // the cell it was on after leaving the index.
                    if (blockOld.hasRocket)
                    {
                        blockOld.rocket.NowPosition = new Vector2Int(x, y);
                    }
                }

                entity.AddItemPosition(new Vector2Int(x, y));
            }
            
            // The element type is LineHor in both directions; the direction lives in the rocket
            // component.
            entity.AddElementType(ElementTypes.LineHor);

            spawnPowerUp.Order = -y;

            return entity;
        }
        
        /// <summary>
        /// Builds a movable colour power-up, named by powerUp, for one colour. Rnd becomes a colour
        /// from RandomService, and the sprite is the matching colour wheel held by the view.
        /// </summary>
        public GameEntity CreateColorPowerUp(PowerUp powerUp, Vector2 pos, ElementColors colors, Vector2 localPos = default(Vector2))
        {
            var x = (int) pos.x;
            var y = (int) pos.y;

            var spawnPowerUp = _services.ItemViews.Pool.Create(powerUp.ToString().ToLower());
            spawnPowerUp.gameObject.SetActive(true);
            var entity = spawnPowerUp.Entity;
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddPowerUp(false);
            
            if (colors == ElementColors.Rnd)
            {
                colors = _services.RandomService.GerColor().color;
            }
            
            entity.AddColorCompass(false, colors);
            entity.AddAsset(powerUp.ToString().ToLower());

            GameBoardComponent gameBoard = _contexts.game.gameBoard;
            ColorItemView spawnColorItem = (ColorItemView) spawnPowerUp;
            // Six colours have a wheel sprite; any other value keeps the sprite the view already
            // shows. The cast above throws InvalidCastException when the view is not a
            // ColorItemView.
            switch (colors)
            {
                case ElementColors.Blue:
                    spawnPowerUp.Sprite = spawnColorItem.Color_Wheel_Blue;
                    break;
                case ElementColors.Red:
                    spawnPowerUp.Sprite = spawnColorItem.Color_Wheel_Red;
                    break;
                case ElementColors.Yellow:
                    spawnPowerUp.Sprite = spawnColorItem.Color_Wheel_Yellow;
                    break;
                case ElementColors.Purple:
                    spawnPowerUp.Sprite = spawnColorItem.Color_Wheel_Purple;
                    break;
                case ElementColors.Orange:
                    spawnColorItem.Sprite = spawnColorItem.Color_Wheel_Orange;
                    break;
                case ElementColors.Green:
                    spawnPowerUp.Sprite = spawnColorItem.Color_Wheel_Green;
                    break;
            }

            spawnColorItem.Position = new Vector3(x * gameBoard.WidthItem + gameBoard.LeftUpPosField.x,
                -y * gameBoard.HeightItem + gameBoard.LeftUpPosField.y);
            spawnColorItem.Animation = "Born";
            
            // Added after the view is placed, so here it holds only the final board position and
            // is not replaced.
            entity.AddItemLocalPosition(spawnColorItem.Position);

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddElementType(ElementTypes.ColorBomb);
            entity.AddItemPosition(new Vector2Int(x, y));
            spawnPowerUp.Order = -y;
            return entity;
        }

        /// <summary>
        /// Builds a non-interactive, notMovable wall. It keeps element.TeleportIndex in the wall
        /// component and element.ChildElement, which may be null, as its child.
        /// </summary>
        public GameEntity CreateWall(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            BaseItemView view = _services.ItemViews.Pool.Create(ElementTypes.Wall.ToString().ToLower());
            GameEntity entity = view.Entity;

            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = false;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Wall);
            entity.AddWall(element.TeleportIndex);
            entity.AddChild(element.ChildElement);
            view.Order = -y;

            SetLocalPosition(x, y, localPos, entity);

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }

        /// <summary>
        /// Nothing is released here; _busy is not cleared.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Places an entity's view and records the place in ItemLocalPosition. A zero localPos, the
        /// default, counts as no place given, and the board position of (x, y) is computed instead;
        /// any other value is used as it is. Because the component is added, the entity must not
        /// already carry ItemLocalPosition, and the pool must know a view for the entity.
        /// </summary>
        private void SetLocalPosition(int x, int y, Vector2 localPos, GameEntity entity)
        {
            BaseItemView view = _services.ItemViews.Pool.Get(entity);

            // A caller passing (0, 0) on purpose also gets the grid position. With WidthItem 0.8,
            // HeightItem 0.8 and LeftUpPosField (-2, 3), cell (1, 2) goes to (-1.2, 1.4): columns
            // move right and rows move down from the top-left corner.
            if (localPos == new Vector2())
            {
                entity.AddItemLocalPosition(view.Position);
                view.Position = new Vector3(x * _contexts.game.gameBoard.WidthItem + _contexts.game.gameBoard.LeftUpPosField.x,
                    -y * _contexts.game.gameBoard.HeightItem + _contexts.game.gameBoard.LeftUpPosField.y);
                entity.ReplaceItemLocalPosition(view.Position);
                return;
            }

            // With a given position, both the Add and the Replace store localPos, and the view
            // moves there without any grid conversion.
            entity.AddItemLocalPosition(localPos);
            view.Position = localPos;
            entity.ReplaceItemLocalPosition(view.Position);
        }

        /// <summary>
        /// Creates a view-less entity of TypeCell.none that owns the cell (x, y). Null elements and
        /// DisabledCellNotPassable become this.
        /// </summary>
        public GameEntity CreateEmtyItem(int x, int y)
        {
            GameEntity entity = _contexts.game.CreateEntity();
            entity.ReplaceGameBoardElement(TypeCell.none);
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));
            return entity;
        }
        
        /// <summary>
        /// Creates a view-less entity of TypeCell.empty with no ItemPosition, so the position
        /// lookup does not return it. Its ItemLocalPosition holds the raw column and row rather
        /// than board coordinates: cell (3, 5) stores (3, 5).
        /// </summary>
        public GameEntity CreateEmtyItemForBubble(int x, int y)
        {
            var entity = _contexts.game.CreateEntity();
            entity.ReplaceGameBoardElement(TypeCell.empty);
            entity.AddItemLocalPosition(new Vector2(x, y));
            return entity;
        }
        
        /// <summary>
        /// EmptyCell elements, teleports without a child and detonator children all end up with
        /// this placeholder.
        /// </summary>
        public GameEntity CreateDestroyItem(int x, int y)
        {
            return CreateEmtyItemForBubble(x, y);
        }

        /// <summary>
        /// Creates a view-less entity of TypeCell.fly that owns the cell and stores the cell's
        /// board position. DisabledCellPassable elements become this.
        /// </summary>
        public GameEntity CreateFlyItem(int x, int y)
        {
            GameEntity entity = _contexts.game.CreateEntity();
            entity.ReplaceGameBoardElement(TypeCell.fly);
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.ReplaceItemLocalPosition(new Vector3(x * _contexts.game.gameBoard.WidthItem + _contexts.game.gameBoard.LeftUpPosField.x,
                -y * _contexts.game.gameBoard.HeightItem + _contexts.game.gameBoard.LeftUpPosField.y));
            return entity;
        }

        /// <summary>
        /// A movable cell of a colour the level's colour options pick.
        /// </summary>
        public GameEntity CreateColorItem(int x, int y)
        {
            // Uses the Cell type and a colour from RandomService, with isMovable true and the
            // default localPos.
            return CreateColorItem(x, y, new Element(ElementTypes.Cell, _services.RandomService.GerColor().color), true);
        }

        /// <summary>
        /// Builds an ordinary coloured tile, or a TypeCell.none placeholder when the element is
        /// null. The sprite comes from an asset name built from the element type and the resolved
        /// colour. isMovable sets both interactivity and movability.
        /// </summary>
        public GameEntity CreateColorItem(int x, int y, Element element, bool isMovable = false, Vector2 localPos = default(Vector2))
        {
            if (element == null)
            {
                return CreateEmtyItem(x, y);
            }
            
            BaseItemView view =  _services.ItemViews.Pool.Create(ElementTypes.Cell.ToString().ToLower());
            // DOKill stops any DOTween tweens still running on the view's transform, so an old
            // tween cannot move the view after it is placed below.
            view.gameObject.transform.DOKill();
            
            GameEntity entity = view.Entity;

            // Clears whatever components the entity already has before SetLocalPosition adds
            // ItemLocalPosition and the Add calls below run.
            entity.RemoveAllComponents();
            SetLocalPosition(x, y, localPos, entity);
            
            
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = isMovable;
            entity.isMovable = isMovable;
            entity.AddElementType(ElementTypes.Cell);

            // Only Cell elements get a TouchItem. Other element types passed here are still built
            // as tiles of element type Cell, but without one.
            if (element.Type == ElementTypes.Cell)
            {
                entity.AddTouchItem(false);
            }
            
            // The colour is found in one of three ways: Rnd takes one from RandomService,
            // FromGroupColor asks RandomService for the group colour at (x, y), and any other
            // value is used as given. A Red Cell gets the asset "cellred".
            if (element.Color == ElementColors.Rnd)
            {
                var optionColor = _services.RandomService.GerColor();
                entity.AddAsset($"{element.Type}{optionColor.color}".ToLower());

                entity.AddColor(optionColor.color);
            }
            else if (element.Color == ElementColors.FromGroupColor)
            {
                var color = _services.RandomService.GerColorByGroup(x, y);
                entity.AddAsset($"{element.Type}{color}".ToLower());

                entity.AddColor(color);
            }
            else
            {
                entity.AddAsset($"{element.Type}{element.Color}".ToLower());
                entity.AddColor(element.Color);
            }

            view.Sprite = _services.Sprite.GetSprite(entity.asset.ResourceId);
            view.Order = -y;

            // Each new tile starts with PossiblePowerUpTypes.None on its colour component.
            entity.color.SetPossiblePowerUpType(PossiblePowerUpTypes.None);

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }

        /// <summary>
        /// Uses the same grid-to-board formula as SetLocalPosition but keeps fractional positions:
        /// (1.5, 0) with WidthItem 1 and LeftUpPosField (-3, 4) gives (-1.5, 4).
        /// </summary>
        public Vector2 ConvertMatrixPositionToLocal(Vector2 pos)
        {
            GameBoardComponent gameBoard = _contexts.game.gameBoard;
            return new Vector2(pos.x * gameBoard.WidthItem + gameBoard.LeftUpPosField.x,
                -pos.y * gameBoard.HeightItem + gameBoard.LeftUpPosField.y);
        }

        /// <summary>
        /// Builds a movable drop-down item of the given type, using the configured skin when one is
        /// set. A BigDropElement also gets a 2x2 footprint with three movable child cells; the
        /// element type on every one of these entities is DropElement.
        /// </summary>
        public GameEntity CreateDropElement(int x, int y, ElementTypes elementTypes, Vector2 localPos = default(Vector2))
        {
            string nameElements = String.Empty;
            string skinId = String.Empty;
            // When GetSkin returns null or empty, the skin id passed to the pool stays
            // String.Empty.
            if (!String.IsNullOrEmpty(Config.GetSkin(elementTypes)))
            {
                skinId = Config.GetSkin(elementTypes);
            }

            nameElements = elementTypes.ToString().ToLower();

            BaseItemView view =  _services.ItemViews.Pool.Create(nameElements, skinId);
            GameEntity entity = view.Entity;
            
            entity.RemoveAllComponents();
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            
            // The drop-down component records the actual type, for example BigDropElement, while
            // the ElementType below is DropElement for both sizes.
            entity.AddDropDown(elementTypes, false, new Vector2(-1f, -1f));
            
            entity.AddDontDestroyOnMatch(false);
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.DropElement);
            
            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            SetLocalPosition(x, y, localPos, entity);
            
            view.Order = -y;

            // Only the big variant spans 2x2. Each covered cell is detached from its old holder
            // before the child cell takes it.
            if (elementTypes == ElementTypes.BigDropElement)
            {
                entity.AddSize(2,2);
                
                GameEntity cell1 = _contexts.game.CreateEntity();
                cell1.ReplaceGameBoardElement(TypeCell.notMovable);
                 blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x + 1, y));
                if (blockOld!=null){
                    blockOld.RemoveItemPosition();
                }
                cell1.AddItemPosition(new Vector2Int(x + 1, y));
                cell1.isMovable = true;
                cell1.AddElementType(ElementTypes.DropElement);
                cell1.AddParent(entity);
                
                GameEntity cell2 = _contexts.game.CreateEntity();
                cell2.ReplaceGameBoardElement(TypeCell.notMovable);
                 blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x + 1, y + 1));
                if (blockOld!=null){
                    blockOld.RemoveItemPosition();
                }
                cell2.AddItemPosition(new Vector2Int(x + 1, y + 1));
                cell2.isMovable = true;
                cell2.AddElementType(ElementTypes.DropElement);
                cell2.AddParent(entity);
                
                GameEntity cell3 = _contexts.game.CreateEntity();
                cell3.ReplaceGameBoardElement(TypeCell.notMovable);
                 blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y + 1));
                if (blockOld!=null){
                    blockOld.RemoveItemPosition();
                }
                cell3.AddItemPosition(new Vector2Int(x, y + 1));
                cell3.isMovable = true;
                cell3.AddElementType(ElementTypes.DropElement);
                cell3.AddParent(entity);
                
                
                var childs = new List<GameEntity>();
                childs.Add(cell1);
                childs.Add(cell2);
                childs.Add(cell3);
                entity.AddChilds(childs);
                
                _busy.Add(new ListBusy(new Vector2(x + 1, y + 1)));
                _busy.Add(new ListBusy(new Vector2(x, y + 1)));
                _busy.Add(new ListBusy(new Vector2(x + 1, y)));
            }
            
            blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }

        /// <summary>
        /// Builds a notMovable butterfly blocker whose gradation and view stage both come from
        /// generations.
        /// </summary>
        public GameEntity CreateStaticBlocker(int x, int y, int generations, Vector2 localPos = default(Vector2))
        {
            var view = _services.ItemViews.Pool.Create(ElementTypes.StaticBlocker.ToString().ToLower()) as ButterflyView;
            GameEntity entity = view.Entity;
            // The Butterflyes object is switched on for each blocker built here.
            view.Butterflyes.gameObject.SetActive(true);
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.StaticBlocker);
            entity.AddStaticBlocker(false);
            view.Order = -y;

            SetLocalPosition(x, y, localPos, entity);

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(generations);
            view.SetActiveCondition(generations);

            return entity;
        }

        /// <summary>
        /// Builds a plain movable ball with no colour.
        /// </summary>
        public GameEntity CreateBall(int x, int y, Vector2 localPos = default(Vector2))
        {
            BaseItemView view = _services.ItemViews.Pool.Create(ElementTypes.Ball.ToString().ToLower());
            GameEntity entity = view.Entity;
           
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Ball);
            view.Order = -y;

            SetLocalPosition(x, y, localPos, entity);

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }

        /// <summary>
        /// Builds a movable ball in one colour. Rnd resolves through RandomService before the asset
        /// name is built.
        /// </summary>
        public GameEntity CreateColoredBall(int x, int y, ElementColors color, Vector2 localPos = default(Vector2))
        {
            if (color == ElementColors.Rnd)
            {
                color = _services.RandomService.GerColor().color;
            }
            
            BaseItemView view =  _services.ItemViews.Pool.Create(ElementTypes.ColoredBall.ToString().ToLower());
            GameEntity entity = (GameEntity) view.EntityLink.entity;
           
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.ColoredBall);
            // The asset keeps the enum name's case, such as "coloredballRed", and the sprite
            // lookup below lowercases it to "coloredballred".
            entity.AddAsset(ElementTypes.ColoredBall.ToString().ToLower() + color);
            entity.AddElementColor(color);

            SetLocalPosition(x, y, localPos, entity);

            view.Sprite = _services.Sprite.GetSprite(entity.asset.ResourceId.ToLower());
            view.Order = -y;

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }

        /// <summary>
        /// Builds an interactive bubble at pos with no board element and no ItemPosition. Its
        /// Bubble component keeps pos, and the view is put on the PowerUp layer.
        /// </summary>
        public GameEntity CreateBubble(Vector2 pos, Vector2 localPos = default(Vector2))
        {
            var view =  _services.ItemViews.Pool.Create(ElementTypes.Bubble.ToString().ToLower());
            var entity = (GameEntity) view.EntityLink.entity;
            
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Bubble);
            entity.AddAsset(ElementTypes.Bubble.ToString().ToLower());
            
            SetLocalPosition((int) pos.x, (int) pos.y, localPos, entity);

            entity.AddBubble(pos);
            // The order is the row plus 10 rather than minus the row: a bubble in row 2 draws at
            // 12, while a tile in that row draws at -2.
            view.Order = ((int) pos.y) + 10;

            view.Animation = "Idle";
            view.Layer = "PowerUp";
            view.SetMultiplyOrder(10);
            
            return entity;
        }

        /// <summary>
        /// Builds a notMovable 2x2 goal with 9 stages on the anchor and on each covered cell. The
        /// view's stage display follows the anchor's count.
        /// </summary>
        public GameEntity CreateBigGoal(int x, int y, Vector2 localPos = default(Vector2))
        {
            var itemView = _services.PrefabViews.Pool.Create(PrefabType.BigGoalСroissantDestroy, 2);
            
            BigGoalView view =  _services.ItemViews.Pool.Create(ElementTypes.BigGoal.ToString().ToLower()) as BigGoalView;
            GameEntity entity = (GameEntity) view.EntityLink.entity;
           
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.BigGoal);
            
            SetLocalPosition(x, y, localPos, entity);
            view.Order = -y;

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            entity.AddItemPosition(new Vector2Int(x, y));
            
            // The 9 is fixed here and written to all four entities, so each covered cell starts
            // with the same count as the anchor.
            entity.AddGradation(9);
            entity.AddSize(2,2);

            view.SetActiveCondition(entity.gradation.RemainingCount);
            
            GameEntity cell1 = _contexts.game.CreateEntity();
            cell1.ReplaceGameBoardElement(TypeCell.notMovable);
            cell1.AddElementType(ElementTypes.BigGoal);
            
            blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x + 1, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            cell1.AddItemPosition(new Vector2Int(x + 1, y));
            cell1.isMovable = false;
            cell1.AddGradation(9);
            cell1.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x + 1, y)));

            GameEntity cell2 = _contexts.game.CreateEntity();
            cell2.ReplaceGameBoardElement(TypeCell.notMovable);
            cell2.AddElementType(ElementTypes.BigGoal);
            
            blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x + 1, y + 1));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            cell2.AddItemPosition(new Vector2Int(x + 1, y + 1));
            cell2.isMovable = false;
            cell2.AddGradation(9);
            cell2.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x + 1, y + 1)));

            
            GameEntity cell3 = _contexts.game.CreateEntity();
            cell3.ReplaceGameBoardElement(TypeCell.notMovable);
            cell3.AddElementType(ElementTypes.BigGoal);
            
            blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y + 1));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            cell3.AddItemPosition(new Vector2Int(x, y + 1));
            cell3.isMovable = false;
            cell3.AddGradation(9);
            cell3.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x, y + 1)));

            // Each stage animator is switched on, rebound, put into its Idle state at normalized
            // time 0, and updated by zero time, so its first frame shows at once.
            foreach (var VARIABLE in view.Gradations)
            {
                VARIABLE.gameObject.SetActive(true);
                VARIABLE.Rebind();
                VARIABLE.Play("Idle", -1, 0f);
                VARIABLE.Update(0);
            }
            
            return entity;
        }
        
        /// <summary>
        /// Builds a movable coloured ball of one stage: gradation 1, a sprite named from the type
        /// and colour, and a destroy effect in that colour. A Blue ball loads "coloredball2blue".
        /// </summary>
        public GameEntity CreateColoredBall2(int x, int y, ElementColors color, Vector2 localPos = default(Vector2))
        {
            ColoredBall2View view =  _services.ItemViews.Pool.Create(ElementTypes.ColoredBall2.ToString().ToLower()) as ColoredBall2View;
            GameEntity entity = (GameEntity) view.EntityLink.entity;
           
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.ColoredBall2);

            if (color == ElementColors.Rnd)
            {
                color = _services.RandomService.GerColor().color;
            }

            entity.AddElementColor(color);
            // Gradation 1 matches what GetChildGradation reports for a caged ColoredBall2.
            entity.AddGradation(1);

            view.Sprite = _services.Sprite.GetSprite(ElementTypes.ColoredBall2.ToString().ToLower() + color.ToString().ToLower());
            view.SetDestroyEffectColor(color);
            
            SetLocalPosition(x, y, localPos, entity);
            view.Order = -y;

            var blockOld = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (blockOld!=null){
                blockOld.RemoveItemPosition();
            }
            
            entity.AddItemPosition(new Vector2Int(x, y));
            
            return entity;
        }
        
        /// <summary>
        /// Builds a movable UFO that drops down like a DropElement. Its previous position starts
        /// equal to its cell, and the cell is cleared before the view is taken.
        /// </summary>
        public GameEntity CreateUfo(int x, int y, Vector2 localPos = default(Vector2))
        {
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            
            BaseItemView view =  _services.ItemViews.Pool.Create(ElementTypes.Ufo.ToString().ToLower());
            GameEntity entity = (GameEntity) view.EntityLink.entity;
           
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            // The drop-down data uses Ufo as its type, and the ElementType below is Ufo as well,
            // rather than DropElement.
            entity.AddDropDown(ElementTypes.Ufo, false, new Vector2(-1f, -1f));
            
            entity.AddDontDestroyOnMatch(false);
            entity.AddTouchItem(false);
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddItemPreviousPosition(new Vector2Int(x, y));
            entity.AddElementType(ElementTypes.Ufo);
            entity.AddUfo(false, false, false);
            SetLocalPosition(x, y, localPos, entity);
            view.Order = -y;
            return entity;
        }

        /// <summary>
        /// Builds a movable suitcase with one stage; the view shows that stage through its
        /// Gradation and the "Idle1" animation.
        /// </summary>
        public GameEntity CreateSuitCase(int x, int y, Vector2 localPos = default(Vector2))
        {
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            
            BaseItemView view =  _services.ItemViews.Pool.Create(ElementTypes.SuitCase.ToString().ToLower());
            GameEntity entity = (GameEntity) view.EntityLink.entity;

            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.SuitCase);
            SetLocalPosition(x, y, localPos, entity);
            view.Order = -y;
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(1);
            var suitCaseView = (SuitCaseView)view;
            suitCaseView.Gradation = entity.gradation.RemainingCount;
            view.Animation = "Idle" + entity.gradation.RemainingCount;
            return entity;
        }
        
        /// <summary>
        /// Builds a notMovable chocolate tile at (x, y) with no gradation.
        /// </summary>
        public GameEntity CreateChocolate(int x, int y, Vector2 localPos = default(Vector2))
        {
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            
            BaseItemView view =  _services.ItemViews.Pool.Create(ElementTypes.Chocolate.ToString().ToLower());
            GameEntity entity = (GameEntity) view.EntityLink.entity;
           
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Chocolate);
            SetLocalPosition(x, y, localPos, entity);
            view.Order = -y;
            entity.AddItemPosition(new Vector2Int(x, y));
            return entity;
        }

        /// <summary>
        /// Builds a teleport view at (x, y) and the element that shares its cell. The teleport
        /// entity itself gets no ItemPosition; its component stores the teleport type, the index
        /// and the cell. The cell above an exit, or below any other type, is turned notMovable when
        /// an entity not of TypeCell.none holds it.
        /// </summary>
        private GameEntity CreateTeleport(int x, int y, Element data, Vector2 localPos = default(Vector2))
        {
            // An exit looks at row y-1, and any other type at row y+1: with an entrance at (4, 2),
            // the entity at (4, 3) becomes notMovable.
            if (data.TeleportType == TeleportType.Exit)
            {
                GameEntity entityMovable = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y - 1));
                if (entityMovable != null)
                {
                    if (entityMovable.gameBoardElement.TypeCell != TypeCell.none)
                    {
                        entityMovable.ReplaceGameBoardElement(TypeCell.notMovable);
                    }
                }
            }
            else
            {
                GameEntity entityMovable = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y + 1));
                if (entityMovable != null)
                {
                    if (entityMovable.gameBoardElement.TypeCell != TypeCell.none)
                    {
                        entityMovable.ReplaceGameBoardElement(TypeCell.notMovable);
                    }
                }
            }

            TeleportView view = _services.ItemViews.Pool.Create(ElementTypes.Teleport.ToString().ToLower()) as TeleportView;
            view.SetMode(data.TeleportType == TeleportType.Enter);
            view.Order = -y;
            
            GameEntity mainBlock = view.Entity;
            
            SetLocalPosition(x, y, localPos, mainBlock);
            mainBlock.AddTeleport(data.TeleportType, data.TeleportIndex, new Vector2Int(x, y));

            // For most child types, CreateElement adds (x, y) to _busy. The Teleport case that
            // called this method then finds that entry and adds no second one.
            if (data.ChildElement != null)
            {
                CreateElement(data.ChildElement, x, y);
            }
            else
            {
                CreateDestroyItem(x, y);
            }

            return mainBlock;
        }

        /// <summary>
        /// Builds a movable clock that also carries a StaticBlocker component. Its view gets the
        /// stage count and "Idle" plus that count before the entity is set up.
        /// </summary>
        public GameEntity CreateClock(int x, int y, int generations, Vector2 localPos = default(Vector2))
        {
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            
            var clockView = _services.ItemViews.Pool.Create(ElementTypes.Clock.ToString().ToLower()) as ClockView;
            clockView.Gradation = generations;
            clockView.Animation = "Idle" + generations;
            clockView.Order = -y;
            
            GameEntity entity = clockView.Entity;

            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isMovable = true;
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Clock);
            // The StaticBlocker component is added to a busy, movable item here, unlike
            // CreateStaticBlocker's notMovable blocker.
            entity.AddStaticBlocker(false);
            SetLocalPosition(x, y, localPos, entity);
           
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(generations);
            return entity;
        }

        /// <summary>
        /// Builds a movable super cell at (x, y) with element type Cell, a SuperCell component and
        /// a sprite named after the element's type. The cell is cleared first, even when a null
        /// element makes this return a TypeCell.none placeholder.
        /// </summary>
        public GameEntity CreateSuperCell(int x, int y, Element element, bool isMovable = false, Vector2 localPos = default(Vector2))
        {
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            
            if (element == null)
            {
                return CreateEmtyItem(x, y);
            }

            BaseItemView view = _services.ItemViews.Pool.Create(ElementTypes.SuperCell.ToString().ToLower());
            view.gameObject.transform.DOKill();
            GameEntity entity = view.Entity;

            entity.RemoveAllComponents();
            SetLocalPosition(x, y, localPos, entity);
            view.Animation = "Idle";
            
            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = isMovable;
            entity.isMovable = isMovable;
            entity.AddElementType(ElementTypes.Cell);
            entity.AddTouchItem(false);
            // For a SuperCell element the asset and sprite name is "supercell"; no colour
            // component is added.
            entity.AddAsset(element.Type.ToString().ToLower());
            entity.AddSuperCell(false);
            
            view.Sprite = _services.Sprite.GetSprite(entity.asset.ResourceId);
            view.Order = -y;

            entity.superCell.SetPossiblePowerUpType(PossiblePowerUpTypes.None);
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }

        /// <summary>
        /// Builds a notMovable generator at (x, y) after clearing the cell.
        /// </summary>
        public GameEntity CreateGenerator(int x, int y, Vector2 localPos = default(Vector2))
        {
            var amoun = _services.PrefabViews.Pool.Create(PrefabType.GeneratorAim, 1);
            
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            
            BaseItemView view = _services.ItemViews.Pool.Create(ElementTypes.Generator.ToString().ToLower());
            GameEntity entity = view.Entity;

            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Generator);
            view.Order = -y;

            SetLocalPosition(x, y, localPos, entity);
            entity.AddItemPosition(new Vector2Int(x, y));

            return entity;
        }

        /// <summary>
        /// Builds a 2x2 box of a single colour with four items, and gradation 4 on the anchor and
        /// on each covered cell. Rnd resolves through RandomService, and the item sprite uses the
        /// "Lamp_" prefix, so Green gives "lamp_green".
        /// </summary>
        public GameEntity CreateSameBoxOfSweets(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            BoxOfSweetsView view =  _services.ItemViews.Pool.Create(ElementTypes.SameBoxOfSweets.ToString().ToLower()) as BoxOfSweetsView;
            GameEntity entity = (GameEntity) view.EntityLink.entity;

            var color = element.Color;
            if (element.Color == ElementColors.Rnd)
            {
                color = _services.RandomService.GerColor().color;
            }
            
            string spriteName = $"{SpritePrefix}{color}";
            Sprite colorSprite = _services.Sprite.GetSprite(spriteName.ToLower());
            
            // The view gets the colour, its sprite and the count 4, the same number stored as
            // gradation below.
            view.SetItems(color, colorSprite, 4);
            
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.SameBoxOfSweets);
            entity.AddElementColor(color);
            SetLocalPosition(x, y, localPos, entity);
            view.Order = -y;

            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block != null)
            {
                block.RemoveItemPosition();
            }

            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(4);
            entity.AddSize(2, 2);

            GameEntity cell1 = _contexts.game.CreateEntity();
            cell1.ReplaceGameBoardElement(TypeCell.notMovable);
            cell1.AddElementType(ElementTypes.SameBoxOfSweets);
            
            block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x + 1, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            cell1.AddItemPosition(new Vector2Int(x + 1, y));
            cell1.AddGradation(4);
            cell1.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x + 1, y)));

            GameEntity cell2 = _contexts.game.CreateEntity();
            cell2.ReplaceGameBoardElement(TypeCell.notMovable);
            cell2.AddElementType(ElementTypes.SameBoxOfSweets);
            
            block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x + 1, y + 1));
            if (block!=null){
                block.RemoveItemPosition();
            }
            cell2.AddItemPosition(new Vector2Int(x + 1, y + 1));
            cell2.AddGradation(4);
            cell2.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x + 1, y + 1)));

            
            GameEntity cell3 = _contexts.game.CreateEntity();
            cell3.ReplaceGameBoardElement(TypeCell.notMovable);
            cell3.AddElementType(ElementTypes.SameBoxOfSweets);
            
            block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y + 1));
            if (block!=null){
                block.RemoveItemPosition();
            }
            cell3.AddItemPosition(new Vector2Int(x, y + 1));
            cell3.AddGradation(4);
            cell3.AddParent(entity);
            _busy.Add(new ListBusy(new Vector2(x, y + 1)));

            
            var childs = new List<GameEntity>();
            childs.Add(cell1);
            childs.Add(cell2);
            childs.Add(cell3);

            entity.AddChilds(childs);

            return entity;
        }
        
        /// <summary>
        /// Builds a notMovable crate in one colour, staged by element.Generations. The view's two
        /// frames, particles, idle animation and gradation all follow those values: a Red crate of
        /// 2 generations loads "coloredcratered_0" and "coloredcratered_1" and plays "Idle2".
        /// </summary>
        public GameEntity CreateColoredCrate(int x, int y, Element element, Vector2 localPos = default(Vector2))
        {
            var view = _services.ItemViews.Pool.Create(ElementTypes.ColoredCrate.ToString().ToLower()) as ColoredCrateView;
            GameEntity entity = view.Entity;

            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }
            
            entity.ReplaceGameBoardElement(TypeCell.notMovable);
            entity.isInteractive = true;
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.ColoredCrate);

            var color = element.Color;
            if (color == ElementColors.Rnd)
            {
                color = _services.RandomService.GerColor().color;
            }

            for (var i = 0; i < 2; i++)
            {
                string childSpriteName = $"{ElementTypes.ColoredCrate}{color}_{i}";
                view.AnimationSprites[i].sprite = _services.Sprite.GetSprite(childSpriteName.ToLower());
            }
            
            
            entity.AddElementColor(color);
            view.Order = -y;
            SetLocalPosition(x, y, localPos, entity);
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(element.Generations);
            view.Animation = "Idle" + element.Generations;
            view.SetParticleColor(color);
            view.Gradation = element.Generations;

            return entity;
        }

        /// <summary>
        /// Builds a movable fireworks item staged by generations; the view plays "Idle" plus the
        /// stage.
        /// </summary>
        public GameEntity CreateFireworks(int x, int y, int generations, Vector2 localPos = default(Vector2))
        {
            var amoun = _services.PrefabViews.Pool.Create(PrefabType.FireworksRocket, 1);
            
            var view = _services.ItemViews.Pool.Create(ElementTypes.Fireworks.ToString().ToLower()) as FireworksView;
            GameEntity entity = view.Entity;
            
            var block = _contexts.game.GetEntityWithItemPosition(new Vector2Int(x, y));
            if (block!=null){
                block.RemoveItemPosition();
            }

            entity.ReplaceGameBoardElement(TypeCell.busy);
            entity.isInteractive = true;
            entity.isMovable = true;
            entity.isInteractive = true;
            
            entity.AddTouchItem(false);
            entity.AddElementType(ElementTypes.Fireworks);
            view.Order = -y;
            SetLocalPosition(x, y, localPos, entity);
            entity.AddItemPosition(new Vector2Int(x, y));
            entity.AddGradation(generations);
            
            view.Animation = "Idle" + generations;
            view.Gradation = generations;
            
            // Every rocket start component the view holds is enabled.
            foreach (var VARIABLE in view.RocketsStartPositions)
            {
                VARIABLE.enabled = true;
            }

            return entity;
        }


        /// <summary>
        /// The level-loading dispatcher: builds the item for element.Type at (column, row) and
        /// records that cell in _busy. A type without a case builds nothing. The two disabled-cell
        /// types build placeholders and leave _busy untouched. Most cases add the cell only when no
        /// entry with the same x and y exists yet.
        /// </summary>
        public void CreateElement(Element element, int column, int row, Vector2 localPos = default(Vector2))
        {
            switch (element.Type)
            {
                // Calls go through _services.ItemEntity, so they reach whichever instance the
                // service container holds.
                case ElementTypes.DropElement:
                    _services.ItemEntity.CreateDropElement(column, row, element.Type, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                // The big drop's own cell is added without the x-and-y check; CreateDropElement
                // has already added its three covered cells.
                case ElementTypes.BigDropElement:
                    _services.ItemEntity.CreateDropElement(column, row, element.Type, localPos);
                    _busy.Add(new ListBusy(new Vector2(column, row)));
                    break;
                case ElementTypes.Ball:
                    _services.ItemEntity.CreateBall(column, row, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                case ElementTypes.StaticBlocker:
                    _services.ItemEntity.CreateStaticBlocker(column, row, element.Generations, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                case ElementTypes.Cell:
                    _services.ItemEntity.CreateColorItem(column, row, element, true, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                case ElementTypes.EmptyCell:
                    _services.ItemEntity.CreateDestroyItem(column, row);

                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                // Not-passable disabled cells become TypeCell.none owners of the cell, and
                // passable ones become TypeCell.fly owners; neither is recorded in _busy.
                case ElementTypes.DisabledCellNotPassable:
                    _services.ItemEntity.CreateEmtyItem(column, row);
                    break;
                case ElementTypes.DisabledCellPassable:
                    _services.ItemEntity.CreateFlyItem(column, row);
                    break;
                case ElementTypes.ColorBomb:
                    _services.ItemEntity.CreateColorPowerUp(PowerUp.ColorCompass, new Vector2(column, row), element.Color, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                case ElementTypes.LineVert:
                    // Line power-ups from level data ignore localPos and always take the cell in
                    // the position index.
                    _services.ItemEntity.CreateLinePowerUp(new Vector2(column, row), Direction.Vertical);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                case ElementTypes.LineHor:
                    _services.ItemEntity.CreateLinePowerUp(new Vector2(column, row), Direction.Horizontal);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                case ElementTypes.Bomb:
                    _services.ItemEntity.CreateRadialBomb(new Vector2(column, row), localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break; 
                case ElementTypes.ColoredBall:
                    _services.ItemEntity.CreateColoredBall(column, row, element.Color, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }

                    break;
                case ElementTypes.Bubble:
                    _services.ItemEntity.CreateBubble(new Vector2(column, row), localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.Clay:
                    _services.ItemEntity.CreateClay(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.ClayEmpty:
                    _services.ItemEntity.CreateClay(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.ClayAim:
                    _services.ItemEntity.CreateClay(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.BigGoal:
                    _services.ItemEntity.CreateBigGoal(column, row, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.ColoredBall2:
                    _services.ItemEntity.CreateColoredBall2(column, row, element.Color, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                
                case ElementTypes.SuitCase:
                    _services.ItemEntity.CreateSuitCase(column, row, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.Cage:
                    _services.ItemEntity.CreateCage(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                // The 4 passed here is replaced inside CreateBoxOfSweets by the count of level
                // colour options.
                case ElementTypes.BoxOfSweets:
                    _services.ItemEntity.CreateBoxOfSweets(column, row, 4, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.Ufo:
                    _services.ItemEntity.CreateUfo(column, row, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.Chocolate:
                    _services.ItemEntity.CreateChocolate(column, row, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.Clock:
                    _services.ItemEntity.CreateClock(column, row, element.Generations, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.SuperCell:
                    _services.ItemEntity.CreateSuperCell(column, row, element, true, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.Generator:
                    _services.ItemEntity.CreateGenerator(column, row, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                // The teleport's child is created inside CreateTeleport by calling this method
                // again; the _busy entry for the cell is shared as described there.
                case ElementTypes.Teleport:
                    _services.ItemEntity.CreateTeleport(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                
                case ElementTypes.SameBoxOfSweets:
                    _services.ItemEntity.CreateSameBoxOfSweets(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                
                
                case ElementTypes.ColoredCrate:
                    _services.ItemEntity.CreateColoredCrate(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                
                case ElementTypes.Fireworks:
                    _services.ItemEntity.CreateFireworks(column, row, element.Generations, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                
                case ElementTypes.GeneratorBubble:
                    _services.ItemEntity.CreateGeneratorBubble(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                
                
                case ElementTypes.Detonator:
                    _services.ItemEntity.CreateDetonator(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                
                case ElementTypes.Wall:
                    _services.ItemEntity.CreateWall(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;

                case ElementTypes.DetonatorChild:
                    _services.ItemEntity.CreateDetonatorChild(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
                case ElementTypes.AdditionalMoves:
                    _services.ItemEntity.CreateAdditionalMoves(column, row, element, localPos);
                    if (_busy.Find(x => x.Busy.x == column && x.Busy.y == row) == null)
                    {
                        _busy.Add(new ListBusy(new Vector2(column, row)));
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a non-goal entity's view to the pool under id, reporting its colour for daily
        /// tasks first. Null and goal entities are left as they are.
        /// </summary>
        public void PushEntity(GameEntity entity, string id)
        {
            if (entity != null && !entity.isGoal)
            {
                DailyTaskEvent(entity);
                _services.ItemViews.Pool.Push(entity, id);
            }
        }
        
        /// <summary>
        /// Counts a collected tile toward the daily task for its colour, only for entities with a
        /// colour and while the level has not finished. Colours other than the six listed report
        /// nothing, and Purple counts toward the violet task.
        /// </summary>
        public void DailyTaskEvent(GameEntity entity)
        {
            if (entity.hasColor && !_services.Match2Finalization.Finish)
            {
                switch (entity.color.Value)
                {
                    case ElementColors.Blue:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.CollectBlueItems);
                        break;
                    case ElementColors.Green:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.CollectGreenItems);
                        break;
                    case ElementColors.Orange:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.CollectOrangeItems);
                        break;
                    case ElementColors.Purple:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.CollectVioletItems);
                        break;
                    case ElementColors.Red:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.CollectRedItems);
                        break;
                    case ElementColors.Yellow:
                        Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.CollectYellowItems);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Counts the use of a power-up toward daily tasks, unless the collision type is Destroy or
        /// the level has finished. The checks run rocket, then bomb, then compass, so an entity
        /// with more than one of these components counts once, as the first found.
        /// </summary>
        public void DailyTaskEvent(GameEntity entity, TypeCollision typeCollision)
        {
            if (typeCollision == TypeCollision.Destroy || _services.Match2Finalization.Finish)
            {
                return;
            }

            if (entity.hasRocket)
            {
                Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.UseRockets);
            }
            else if (entity.hasBomb)
            {
                Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.UseBombs);
            }
            else if (entity.hasColorCompass)
            {
                Match2DailyTasksEvents.TaskProgressChange(DailyTaskTypeEvent.UseCompasses);
            }
        }
       
        /// <summary>
        /// Holds one grid cell as a Vector2 of column and row; CreateElement compares entries by x
        /// and y, not by reference.
        /// </summary>
        public class ListBusy
        {
            public Vector2 Busy;

            public ListBusy(Vector2 busy)
            {
                Busy = busy;
            }
        }
    }
}
