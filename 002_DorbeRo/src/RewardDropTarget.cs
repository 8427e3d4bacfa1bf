/*
 * Scene target for reward drops: exposes its item type, animation timings and world position
 * through IRewardDropTargetView, and AnimateDrop plays a scale punch on its root.
 */
using DorbeRo.Enums;
using DG.Tweening;
using UnityEngine;
using DorbeRo.RewardDrop;

public class RewardDropTarget : MonoBehaviour, IRewardDropTargetView
{
    /// <summary>
    /// The enum value is exposed as its int.
    /// </summary>
    public int DropItemType => (int)_dropItemType;
    public float PrepareAnimationDuration => _prepareAnimationDuration;
    public float DropAnimationDuration => _dropAnimationDuration;
    /// <summary>
    /// This is the root's world position, not this component's own.
    /// </summary>
    public Vector3 Position => _root.transform.position;
    
    [SerializeField] 
    private RectTransform _root;
    [SerializeField] 
    private GeneralItemId _dropItemType;
    [SerializeField]
    private float _prepareAnimationDuration = 0.2F;
    [SerializeField]
    private float _dropAnimationDuration = 0.2F;
    [SerializeField]
    private float _punchPower = 0.05F;
    [SerializeField]
    private int _punchVibrato = 3;
    
    public void AnimatePrepare()
    {
        
    }

    public void AnimateDrop() 
    {
        // With the defaults, the scale punches by 0.05 on each axis over 0.2 seconds with 3
        // vibrations, using the drop duration.
        _root.DOPunchScale(
            Vector3.one * _punchPower, 
            DropAnimationDuration, 
            _punchVibrato);
    }
}
