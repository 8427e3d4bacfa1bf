// Stand-in for Entitas (ECS library): keeps the code generator away from a component.
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Class)]
    public class DontGenerateAttribute : Attribute {

        public readonly bool generateIndex;

        public DontGenerateAttribute(bool generateIndex) {
            this.generateIndex = generateIndex;
        }
    }
}
