/*
 * Checks inventory browsing, slot filling, save and load, and item and key lookups. Tests register
 * items with PlayerScene.Item and build a PlayerScene, then let frames pass so the scene starts.
 * They drive it through Inventory calls and the UI manager's button handlers, reading back
 * HasItem, the label and which buttons show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : HostTest
{
    [Fact]
    public void OpenShowsItemsInTurnPlacesAndDroppingTheLastCloses()
    {
        PlayerScene.Item("Tissue", Vector3.zero, true);
        PlayerScene.Item("Coin", Vector3.zero, true).gameObject.AddComponent<ItemPlaced>();
        PlayerScene w = new PlayerScene();
        NPCManager npc = new GameObject("NPCs").AddComponent<NPCManager>();
        PlayerScene.Item("Box", Vector3.zero).gameObject.AddComponent<ItemPlaced>();
        Frames(2);
        w.Inv.PickupItem("Tissue");
        w.Inv.PickupItem("Coin");
        // Opening shows the first slot's item as a clone parented to the camera 0.7 units ahead
        // and labels it. The item is out of the inventory while shown.
        w.Inv.ToggleInventory();
        Assert.True(w.Inv.InventoryOpen && w.Ui.inventoryReticle.gameObject.activeSelf && w.Shown("rightArrow") && !w.Inv.HasItem("Tissue"));
        Transform shown = GameObject.Find("Tissue(Clone)").transform;
        Assert.Same(w.Cam.transform, shown.parent);
        Assert.Equal(0.7f, shown.localPosition.z, 4);
        Assert.Equal("Tissue", w.Label.text);
        Engine.Frame();
        // The right arrow puts Tissue back and shows Coin; the place button appears for the
        // ItemPlaced coin.
        w.Ui.OnRightArrowButtonPressed();
        Assert.True(w.Inv.HasItem("Tissue") && !w.Inv.HasItem("Coin") && w.Shown("placeButton"));
        Assert.Equal("Coin", w.Label.text);
        // Placing adds the coin clone's ItemPlaced to the NPC manager's list.
        w.Ui.OnPlaceButtonPressed();
        Assert.Equal(new[] { GameObject.Find("Coin(Clone)").GetComponent<ItemPlaced>() }, npc.m_itemPlaced);
        w.Ui.OnLeftArrowButtonPressed();
        Assert.Equal("Tissue", w.Label.text);
        // Closing returns the shown item to the inventory.
        w.Inv.ToggleInventory();
        Assert.True(!w.Inv.InventoryOpen && w.Inv.HasItem("Tissue") && w.Inv.HasItem("Coin") && w.Shown("inventoryButton"));
        RunFor(0.6f);
        w.Inv.ToggleInventory();
        Engine.Frame();
        // Dropping the shown Tissue moves the view to Coin. Dropping the last item closes the
        // inventory and hides its button and reticle.
        w.Ui.OnDropButtonPressed();
        Assert.Equal("Coin", w.Label.text);
        Engine.Frame();
        w.Ui.OnDropButtonPressed();
        Assert.True(!w.Inv.InventoryOpen && !w.Shown("inventoryButton") && !w.Ui.inventoryReticle.gameObject.activeSelf);
    }

    [Fact]
    public void SlotsFillInOrderUntilFullAndPanelAndButtonFollowThem()
    {
        PlayerScene w = new PlayerScene();
        InteractablePickup coin = PlayerScene.Item("Coin", new Vector3(0, 1.6f, 1.5f));
        Frames(2);
        string pressed = null;
        w.Inv.InventoryItemPressed += id => pressed = id;
        Image panel = new GameObject("1").AddComponent<Image>();
        panel.sprite = new Sprite { name = "TissueIcon" };
        // A panel press with no items raises nothing; after the pickups, the event carries the
        // panel sprite's name.
        w.Inv.OnInventoryPanelPressed(panel);
        Assert.Null(pressed);
        // Tapping the coin alone does not collect it; the inventory button appears one frame after
        // the pickup button is pressed.
        w.Tap(coin.transform.position);
        Assert.False(w.Shown("inventoryButton"));
        w.Ui.OnPickupButtonPressed();
        Frames(1);
        Assert.True(w.Shown("inventoryButton"));
        w.Inv.PickupItem("Tissue");
        // Saving then loading keeps the slot order Coin, Tissue.
        SaveManager.Instance.SaveGame();
        SaveManager.Instance.LoadGame();
        Assert.Equal(new[] { "Coin", "Tissue" }, w.Inv.slots.Take(2).Select(s => s.itemID));
        w.Inv.OnInventoryPanelPressed(panel);
        Assert.Equal("TissueIcon", pressed);
        // Two items plus 997 more fill 999 slots without the warning; the next item logs it.
        for (int i = 2; i < 999; i++) w.Inv.PickupItem("Coin");
        Assert.DoesNotContain("Not enough Inventory Slots!", Logs);
        w.Inv.PickupItem("Coin");
        Assert.Contains("Not enough Inventory Slots!", Logs);
    }

    [Fact]
    public void ItemKeySpriteDataAndKeyTextShownOnce()
    {
        // Tissue has data but no prefab, Lamp has no data at all, and the key database throws for
        // an unknown key.
        Assert.Null(ItemDatabase.Instance.GetData("Tissue").prefab);
        Assert.Contains("WARNING: Tissue is missing a prefab in Resources/ItemPrefabs/ !", Logs);
        Assert.Null(ItemDatabase.Instance.GetData("Lamp"));
        Assert.Contains("Item key does not exist in Item.json! Lamp", Logs);
        Assert.Throws<KeyNotFoundException>(() => KeyDatabase.Instance.GetKey("Lamp"));
        GameObject label = new GameObject("Caption");
        label.SetActive(false);
        // The key text is set once after activation; once cleared, it stays empty on the next
        // frame.
        label.AddComponent<UIKeyText>().SetField("key", "SamsonOutOfHere");
        label.SetActive(true);
        Engine.Frame();
        Text text = label.GetComponent<Text>();
        Assert.Equal("Samson", text.text);
        text.text = "";
        Engine.Frame();
        Assert.Equal("", text.text);
    }
}
