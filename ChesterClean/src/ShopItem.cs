/*
 * Holds one shop entry's data behind get and set methods: the sheet, row and frame that locate its
 * icon on a sprite sheet, plus its name, description lines, price and id. Only the price and the
 * purchasable flag can change after construction.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class ShopItem
    {
        int iImageSheet;
        int iSheetRow;
        int iSheetFrame;

        int iPrice;

        int iId;

        String strName;
        String[] strDesc;

        Boolean bPurchasable;

        public int getPrice() { return iPrice; }
        public void setPrice(int iPrice) { this.iPrice = iPrice; }
        public int getImageSheet() { return iImageSheet; }
        public int getSheetRow() { return iSheetRow; }
        public int getSheetFrame() { return iSheetFrame; }
        public String getName() { return strName; }
        public String[] getDesc() { return strDesc; }
        public Boolean getPurchasable() { return bPurchasable; }
        public void setPurchasable(Boolean bPurchasable) { this.bPurchasable = bPurchasable; }
        public int getId() { return iId; }

        /// <summary>
        /// A new item always starts purchasable; setPurchasable can clear that flag later.
        /// </summary>
        public ShopItem(int iImageSheet, int iSheetRow, int iSheetFrame, String strName, String[] strDesc, int iPrice, int iId)
        {
            this.iImageSheet = iImageSheet;
            this.iSheetRow = iSheetRow;
            this.iSheetFrame = iSheetFrame;
            this.strName = strName;
            this.strDesc = strDesc;

            bPurchasable = true;
            this.iPrice = iPrice;

            this.iId = iId;
        }
    }
}
