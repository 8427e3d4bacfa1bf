/*
 * Plain data classes for tutorial steps, with no behaviour beyond one constructor and one
 * property. Tutorial and the fuller TutorialMeta each describe one step: the placement of the cat,
 * hand and back (and in TutorialMeta a skip) as Transf, the elements to tap, the objects to switch
 * on or off, the text and the localization. TutorialMeta also adds fades and sorting-order
 * changes. The remaining classes only wrap lists of these, per level or overall, and LevelConfig
 * holds a list of TutorialJson.Tutorial.
 */
#region

using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

#endregion

public class TutorialJson
{
    
    public class Transf
    {
        public float posX;
        public float posY;
        public int RZ;
        public float width = -1;
        public float height = -1;

        /// <summary>
        /// Copies the vector's x and y into posX and posY; a width or height that is left out stays
        /// -1, like the field defaults.
        /// </summary>
        public Transf(Vector2 position, int z, float width = -1, float height = -1)
        {
            posX = position.x;
            posY = position.y;
            RZ = z;
            this.width = width;
            this.height = height;
        }
        
    }
    /// <summary>
    /// Inside TutorialJson this name means the nested class, not the top-level Tutorial in
    /// TutorialStruct.cs, so List&lt;Tutorial&gt; here refers to this one.
    /// </summary>
    public class Tutorial 
    {
        public int bId;
        public int uid;
        public int level;
        public int step;   
        public string type;
        // tap on this elements in right order
        public string[] tapElements;
        public string[] enableObjects;
        public Transf cat;
        public bool isFlipCat;
        public List<Transf> hand;

        public Transf back;

        public string text;
        public LocalizedString locale;
        public string[] localeFormatInjectedProperties;
    } 
    public class LevelsTutorials
    {
        public List<LevelTutorial> tutorials;

    }
    
    public class LevelTutorial
    {
       public int  level;
       public List<Tutorial> tutorial;

    }

    
    public class Tutorials
    {
        public List<Tutorial> tutorial;

    }

    public class TutorialMeta
    {
        public int uid;
        public int bId;   /// Unique Block Identification
        public int level;
        public int step;   
        public string type;
        // tap on this elements in right order
        public string[] tapElements;
        public string[] enableObjects;
        public string[] disableObjects;
        // param for "Cat"
        public Transf cat;
        public bool isFlipCat;
        
        
        //param for "Hand"
        public Transf startPos;
        public Transf finishPos;
        public List<Transf> hands;
        //new parametrs for settings hand parents
        public List<string> pinTargets;
        public string handTrigger;
        /// <summary>
        /// Defaults to one on each axis when not set.
        /// </summary>
        public Vector3 handScale = Vector3.one;
        
        ///param for "Back"
        public Transf back;
        public string parentForBack;
        ///param for "Skip"
        public Transf skip;

        ///param for "Text"
        public string text;
        public LocalizedString locale;
        public string[] localeFormatInjectedProperties;
        public bool isPerLetters;  

        public List<TutorialFade> fades;
        public List<ChangeSorting> changeSortings;
        
        /// <summary>
        /// Returns the raw text field; locale and the injected properties are not read here.
        /// </summary>
        public string LocalizedText
        {
            get
            {
                return text;
            }
        }     
    }

    public class ChangeSorting
    {
        public string objectName;
        public string sortingLayerName;
        public int sortingOrder;
    }
    
    public class TutorialFade
    {
        public bool isFadeNeed;
        public string parentForFade;
        public bool setAsFirstSibling;
        /// <summary>
        /// The defaults are both anchors at the centre, a 1500 by 2000 size, scale 2 on each axis
        /// and alpha 0.4.
        /// </summary>
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(1500,2000);
        public Vector3 localScale = new Vector3(2,2,2);
        public Vector2 anchoredPos = new Vector2(0f, 0f);
        public float alphaPower = 0.4f;
    }
    public class TutorialsMeta
    {
        public List<TutorialMeta> tutorial;

    }

}
