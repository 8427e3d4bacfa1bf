/*
 * Plays the BoxOfSoda booster on a chosen cell: PlayDestroyAnimation places the pooled effect and
 * hides the cell's base image. DestroyCell hands the neighbour cells to PowerUpManager. The end
 * event then despawns the effect and runs the callback from Ability.
 */
using TelreVex.MagicBakery;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxOfSodaAbility : MonoBehaviour
{
    private const float DESTROY_TIME = 0.03f;
    private const int LINE_BOOSTER_DIAPAZONE = 5;

    [SerializeField] private Image _sodaImage;

    private System.Action _callback;
    private CellController _cell;

    public void PlayDestroyAnimation(Vector3 position, CellController cell, System.Action callback)
    {
        // Sibling index 0 draws the effect behind the other children of gameUI.
        transform.SetSiblingIndex(0);
        transform.localScale = Vector3.one;
        transform.position = position;
        _callback = callback;
        _cell = cell;
        MakeTapCellInvisible();
    }

    private void MakeTapCellInvisible()
    {
        _cell.GetComponentInChildren<Animator>().enabled = false;
        Color color = _cell.baseElement.baseImage.color;
        _cell.baseElement.baseImage.color = new Color(color.r, color.g, color.b, 0);
    }

    public void DestroyCell()
    {
        List <CellController> neighborsCell = ActivatePowerUp.GetCellActivateBoxOfSoda(_cell.matrixPosition);
        // Each neighbour is paired with its list index, which sets its deletion order; for
        // example, the third cell gets order 2.
        List <OrderToDestroyPowerUp> orderToDestroyPowerUps = new List <OrderToDestroyPowerUp>(neighborsCell.Count);
        for (int i = 0; i < neighborsCell.Count; i++)
        {
            orderToDestroyPowerUps.Add(new OrderToDestroyPowerUp(i, neighborsCell[i]));
        }

        SoundManager.Instance.PlaySfxSound("box_of_soda_use");
        PowerUpManager.Instance.StartDeletingBoxOfSoda(orderToDestroyPowerUps, 0, LINE_BOOSTER_DIAPAZONE, _cell);
        // The handler is attached after the deletion starts.
        PowerUpManager.BoxOfSodaAnimEnd += OnAnimationEnd;
    }

    private void OnAnimationEnd()
    {
        FadeManager.Instance.HideFade();
        PowerUpManager.BoxOfSodaAnimEnd -= OnAnimationEnd;
        // The handler is removed and the object despawned before the callback runs; the callback
        // is then swapped for a no-op so a repeat call does nothing.
        GamePools.Instance.boxOfSodaPool.FastDespawn(gameObject, 0);
        _callback();
        _callback = () => { };
    }
}
