// The Game scene's crafting table and bank: the broken table's prompt, its workbench and recipe tabs, the recipe
// prefab and messages; the bank's unlock slot and its window with the amount field.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static void CraftingAndBank(Transform canvas, List<Component> shops)
        {
            var table = shops.OfType<CraftingTable>().First();
            table.transform.Find("PressETo/Panel/Text").GetComponent<TextMeshProUGUI>().text = "The crafting table is broken, a hammer could repair it";
            var ui = Obj("CraftingTableUi", canvas);
            var bench = new[] { Obj("WorkbenchFront", ui.transform, typeof(Image)), Obj("Workbench", ui.transform),
                Button("WorkbenchBack", ui.transform, "Workbench", () => table.OnTabChange(0)).gameObject };
            var recipes = new[] { Obj("Recipes", ui.transform), Obj("RecipesFront", ui.transform, typeof(Image)),
                Button("RecipesBack", ui.transform, "Recipes", () => table.OnTabChange(1)).gameObject };
            Set(table, "WorkbenchTab", bench.Select(g => g.transform).ToArray());
            Set(table, "RecipesTab", recipes.Select(g => g.transform).ToArray());
            Set(table, "SlotsArr", Enumerable.Range(0, 4).Select(i => Obj(i == 3 ? "Result" : "Ingredient" + i, bench[1].transform, typeof(Image)).transform).ToArray());
            foreach (Transform slot in bench[1].transform) Obj("Icon", slot, typeof(Image));
            Button("Craft", bench[1].transform, "Craft", table.CraftItem);
            for (int i = 0; i < CraftingTable.GlobalRecipes.Count; i++) Obj("RecipeSlot" + i, recipes[0].transform);
            foreach (var (field, message) in new[] { ("NotEnoughResourcesError", "Not enough resources!"), ("NoRecipeSelectedError", "Select a recipe first!"),
                ("CraftingSuccessInventory", "Crafted, it is in your inventory!"), ("CraftingSuccessChest", "Crafted, your inventory is full: it is in your chest!"),
                ("NoRoomInChestInventory", "No room in your inventory nor in your chest!") })
            {
                Set(table, field, Text(field, ui.transform, message));
                ui.transform.Find(field).gameObject.SetActive(false);
            }
            var recipe = GameObject.CreatePrefab("RecipePf", typeof(Image), typeof(Button));
            recipe.GetComponent<Button>().image = recipe.GetComponent<Image>();
            Set(recipe.AddComponent<CraftingRecipe>(), "Text", Text("Text", recipe.transform, ""));
            Set(recipe.GetComponent<CraftingRecipe>(), "spriteArr", Enumerable.Range(0, 4).Select(i => Obj("Sprite" + i, recipe.transform).AddComponent<Image>()).ToArray());
            Set(table, "RecipePf", recipe.transform);
            Set(table, "CraftingTableUi", ui);
            ui.SetActive(false);

            var bank = shops.OfType<BankShop>().First();
            var press = Obj("PressEToOpenBank", bank.transform, typeof(Canvas));
            Text("Text", press.transform, "Press E to open the bank");
            press.SetActive(false);
            var window = Obj("BankUi", canvas);
            var input = Obj("MoneyInput", window.transform, typeof(Image)).AddComponent<TMP_InputField>();
            Button("Deposit", window.transform, "Deposit", () => bank.OnWedsInput(true));
            Button("Withdraw", window.transform, "Withdraw", () => bank.OnWedsInput(false));
            Button("BankInfo", window.transform, "?", bank.BankInfo);
            Set(bank, "PressEToOpenBank", press.transform);
            Set(bank, "BankUi", window.transform);
            Set(bank, "moneyInput", input);
            Set(bank, "wedsText", Text("Weds", window.transform, "0"));
            Set(bank, "takenALoanText", Text("TakenALoan", window.transform, "You have taken a loan: the banker comes after the next boss!"));
            window.transform.Find("TakenALoan").gameObject.SetActive(false);
            window.SetActive(false);
            Trigger("BankSlot", null, -5.2f, 2.8f, typeof(BankSlot));
        }
    }
}
