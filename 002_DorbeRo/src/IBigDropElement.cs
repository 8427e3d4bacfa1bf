/*
 * Interface for a BigDrop wrapper. It exposes its ElementBehaviour, a settable matrix position, a
 * removed flag, an index, and an EndStep event.
 */
using System;
using UnityEngine;
using DorbeRo.Match2;

    /// <summary>
    /// Обертка для BigDrop элемента
    /// </summary>
public interface IBigDropElement
    {
        event Action EndStep;

        ElementBehaviour Element { get; }

        Matrix matrix { get; set; }

        bool isRemoved { get; set; }

        int Index { get; }
    }
