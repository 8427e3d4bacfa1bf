/*
 * Declares GameHeadPanelMediator as an empty class with no fields, methods or state.
 */
using Base.Managers;
using Base.UI;
using Base.UI.Data;
using Match2.Models;
using Injection;
using Models.Match2;
using Services;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.ExceptionHandling;
using DorbeRo.Managers;
using DorbeRo.Models;
using DorbeRo.Service;
using DorbeRo.UI.Windows;
using Match2.Managers;

namespace DorbeRo.UI.HUD
{
    public class GameHeadPanelMediator
    {
    }
}
