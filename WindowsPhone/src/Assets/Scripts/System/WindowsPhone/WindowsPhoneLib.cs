using System;
using System.Collections.Generic;
using System.IO;

namespace WPLib
{
    public class WindowsPhoneLib
    {
        #region ===========PROPERTIES==============
        public ContactEventHandler GetContactComplete;

        public static string GetHardwareDetails
        {
            get
            {
                return "1234567890987654321234567890";
            }
        }

        #endregion

        #region ============FUNCTIONS============
        /// <summary>
        /// Call this function to take WP device screenshot, this image will auto save to
        /// Screenshot/Screenshooter_{ticks}.jpg
        /// </summary>
        /// <param name="data">Raw data</param>
        public static string TakeScreenShot(byte[] data)
        {
            //Check direcotry:
            if (!Directory.Exists("Screenshot"))
                Directory.CreateDirectory("Screenshot");

            // Names are unique only per tick, so two captures in the same tick share a name and
            // the second overwrites the first. For example, ticks 638400000000000000 gives
            // Screenshot/Screenshooter_638400000000000000.jpg, relative to the working directory.
            string filePath = string.Format("Screenshot/Screenshooter_{0}.jpg", DateTime.Now.Ticks);
            File.WriteAllBytes(filePath, data);
            // This returns a message with the path appended, not the bare path.
            return "Ảnh được lưu: " + filePath;
        }

        /// <summary>
        /// Request Get Contact Func
        /// </summary>
        public void GetContact()
        {
            // Without a subscriber nothing is delivered.
            if (GetContactComplete != null)
            {
                // The handler runs synchronously, before GetContact returns, and gets a new list
                // on every call.
                GetContactComplete(new List<WPContact>
                {
                    new WPContact
                    {
                        Name = "Sample Contact",
                        PhoneNumber = "+10000000000"
                    }
                });
            }
        }

        public delegate void ContactEventHandler(List<WPContact> lst);


        /// <summary>
        /// Simple Product Purchase
        /// </summary>
        /// <param name="productId">Product id register on Marketplace</param>
        /// <param name="completionHandler">Callback function</param>
        public static void RequestProductPurchase(string productId, System.Action<string, bool> completionHandler)
        {
            // The callback runs before this method returns, and a null handler throws.
            completionHandler("Mua vật phẩm thành công!", true);
        }

        /// <summary>
        /// Report Product Fulfillment
        /// </summary>
        /// <param name="productId">Product id register on Marketplace</param>
        public static void ReportProductFulfillment(string productId)
        {
            
        }

        #endregion
    }
    #region ====STRUCT====
    public class WPContact
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
    }
    #endregion
}
