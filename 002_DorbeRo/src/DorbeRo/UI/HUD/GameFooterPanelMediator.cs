/*
 * Declares GameFooterPanelMediator as an empty class with no fields, methods or state.
 */
using Base.Managers;
using Base.UI;
using Base.UI.Data;
using Injection;
using Match2.Boosters;
using Models.Match2;
using Services;
using DorbeRo.Constants;
using DorbeRo.Enums;
using DorbeRo.GUI.Windows;
using DorbeRo.Managers;
using Managers;
using DorbeRo.Models;
using DorbeRo.Service;
using DorbeRo.Traveling.UI.Windows;
using DorbeRo.UI.Windows;
using Match2.Models;

namespace DorbeRo.UI.HUD
{
    public class GameFooterPanelMediator
    {
    }
}
