/*
 * Subject side of the observer pattern: add, remove and notify IObservable instances.
 */
using UnityEngine;
using TelreVex.Match;

public interface ISubjectObserver
{
    void AddObserver(IObservable o);
    void RemoveObserver(IObservable o);
    void NotifyObservers(EventGame e);
}
