/*
 * Draws an IMGUI test menu with a product text field and a button that starts a Facebook canvas
 * payment for the typed product. The outcome is reported through the inherited HandleResult.
 */
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            // Passing payProduct by ref lets the text field keep what was typed from one GUI pass
            // to the next.
            this.LabelAndTextField("Product: ", ref this.payProduct);
            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            // Buys one unit with the action "purchaseitem" and leaves the five optional arguments
            // null.
            FB.Canvas.Pay(
                this.payProduct,  // product
                "purchaseitem",  // action
                1,               // quantity
                null,
                null,
                null,
                null,
                null,
                this.HandleResult);
        }
    }
}
