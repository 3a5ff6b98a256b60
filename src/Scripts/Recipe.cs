/*
 * A serializable item that stores a name and an ingredient list whose last entry is the result.
 * The constructor throws for lists with fewer than two items, while a null list keeps the empty
 * default. The tooltip text is built as "A + B = C" from that list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[DataContract(IsReference = true)]
public class Recipe : Item
{
    [DataMember] private string RecipeName;
    [DataMember]
    private List<Item> thisRecipe = new List<Item>();
    public Recipe(string RecipeName, List<Item> Recipe)
    {
        this.RecipeName = RecipeName;
        itemType = Itemtype.Recipe;
        // A null list keeps the empty default list and leaves Availability as it was.
        if (Recipe == null) { return; }
        if (Recipe.Count <= 1) { throw new Exception("The Recipe HAS to contain at least 2 Items!"); }
        thisRecipe = Recipe;
        Availability = 0;
    }
    string showToolTip()
    {
        string Recipe = RecipeName + "\n";

        // The loop stops before the last entry, e.g. [Wood, Stone, Axe] gives "Name\nWood + Stone"
        // and the line below appends " = Axe".
        for (int i = 0; i < thisRecipe.Count - 1; i++)
        {
            if (i == thisRecipe.Count - 2)
            {
                Recipe += thisRecipe[i].GetName();
            }
            else
            {
                Recipe += thisRecipe[i].GetName() + " + ";
            }
        }

        if (thisRecipe.Count > 0)
        {
            Recipe += " = " + thisRecipe[^1].GetName();
        }


        // The text is unchanged only when the list is empty, which is reported by throwing.
        if (Recipe == RecipeName + "\n")
        {
            throw new Exception("Something went wrong here!");
        }

        return Recipe;
    }
    public override ToolTipInformation getToolTipInformation()
    {
        List<string> placeHolder = new List<string>();


        return new ToolTipInformation(RecipeName, placeHolder, showToolTip(), -1);
    }

    public List<Item> GetRecipe()
    {
        foreach (var item in thisRecipe)
        {
            Debug.Log(item.GetName());
        }


        // Returns the stored list itself, so changes made by callers change this recipe.
        return thisRecipe;
    }
}
