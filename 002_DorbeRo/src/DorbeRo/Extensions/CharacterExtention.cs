/*
 * Installs into the context a Link from CharacterManager to ICharacterManager together with a
 * CharacterAnimationConfiguration, both passed in one Install call.
 */
using Context;
using DorbeRo.Managers;

namespace DorbeRo.Extensions
{
    public sealed class CharacterExtention : IExtension
    {
        public CharacterExtention()
        {
        }

        public void Extend(IContext context)
        {
            context.Install(
                new Link<CharacterManager, ICharacterManager>(),
                new CharacterAnimationConfiguration());
        }
    }
}
