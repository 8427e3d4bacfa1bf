/*
 * A Systems group whose named constructor accepts a name but discards it.
 */
using Entitas;

public class Feature : Systems {

    public Feature(string name) {
    }

    public Feature() {
    }
}
