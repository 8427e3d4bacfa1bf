/*
 * Marker attribute with no members; InitializeExtension maps it through the injector's description
 * provider.
 */
using System;

namespace MVC.Initializations
{
    public class Initialize : Attribute
    {
        public Initialize()
        {
        }
    }
}
