/*
 * Holds one postcard's data as an editor-created asset: id, title, preview and full sprites, and
 * the GUID of the information point that unlocks it.
 */
using System.Linq;
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Postcards", fileName = "SO_Postcard_")]
public class Postcard : ScriptableObject
{
    [BoxGroup("Meta")] [SerializeField] private string _id;
    [BoxGroup("Meta")] [SerializeField] private string _informationPointGUID;
    
    [BoxGroup("Visual")] [SerializeField] private string _title;
    [BoxGroup("Visual")] [ShowAssetPreview(64, 64)] [SerializeField] private Sprite _previewSprite;
    [BoxGroup("Visual")] [ShowAssetPreview(512, 512)] [SerializeField] private Sprite _sprite;

    public string Id => _id;

    public Sprite PreviewSprite => _previewSprite;

    public Sprite Sprite => _sprite;

    public string Title => _title;

    public string InformationPointGUID
    {
        get => _informationPointGUID;
        set => _informationPointGUID = value;
    }

    /// <summary>
    /// Read from player progress on every access; true once the linked GUID appears in
    /// passedInfoPointList, which the controller fills when a point is opened.
    /// </summary>
    public bool IsActive
    {
        get
        {
            var passedInfoPoints = PlayerProgressManager.Instance.progress.passedInfoPointList;
            return passedInfoPoints.Any(p => p.guid == _informationPointGUID);
        }
    }
}
