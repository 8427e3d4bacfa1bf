/*
 * Builds the game's context by installing four extensions in its constructor, in a set order:
 * base, base managers, TravelingBlastExtention and Match2.
 */
using Base.Extensions;
using Base.Managers;
using MVC;
using Match2.Extensions;
using Match2.Services;
using Match2.Tasks;
using Match2.Utilities;
using UnityEngine;
using DorbeRo.Data.LevelAbilities;
using DorbeRo.Extensions;
using DorbeRo.Managers;

using DorbeRo.Traveling.Extentions;

namespace TravelingBlast
{
    public sealed class TravelingBlastContext : BaseGameContext
    {
        public TravelingBlastContext() : base()
        {
            Install(new BaseExtension(),
                    new BaseManagerExtension(),
                    new TravelingBlastExtention(),
                    new Match2Extension());
        }
    }
}
