/*
 * Sends the non-empty encrypted fields of a Youzan order to the batch decrypt API with the
 * caller's token. It maps each answer back to its field by ciphertext and returns a YzTradeinfo
 * that holds only those four values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonUtil;
using Operater.DbModel;
using YouZanSDKStandard.Api;
using YouZanSDKStandard.Api.Domain;
using YouZanSDKStandard.Api.Request;
using YouZanSDKStandard.Api.Response;

namespace Operater.Service.System
{
    public class TradeCreateService
    {
        /// <summary>
        /// 解密订单：买家电话、收货地址、收货人姓名、收货人座机
        /// </summary>
        public YzTradeinfo DecryptTrade(FullOrderInfo fullOrderInfo, string token)
        {
            // The order of this list matters, because plain[0] to plain[3] are read back by
            // position.
            var encrypted = new List<string> { fullOrderInfo.buyer_info.buyer_phone, fullOrderInfo.address_info.delivery_address, fullOrderInfo.address_info.receiver_name, fullOrderInfo.address_info.receiver_tel };
            var request = new YouZanSecretDecryptBatchRequest { sources = encrypted.Where(s => !ExtendUtil.IsNullOrEmpty(s)).ToList() };
            var response = YouZanClient.Execute<YouZanSecretDecryptBatchResponse>(request, token);
            if (ExtendUtil.IsNull(response) || !response.success)
            {
                // Throws for a missing or unsuccessful response. The message carries the
                // response's own message, or the word null when there is no response.
                throw new Exception("有赞解密失败：" + (ExtendUtil.IsNull(response) ? "null" : response.message));
            }
            // Each ciphertext is looked up in response.data as a key. Duplicate ciphertexts
            // therefore get the same plaintext, and null or empty entries pass through unchanged,
            // keeping positions aligned.
            var plain = encrypted.Select(s => ExtendUtil.IsNullOrEmpty(s) ? s : response.data[s]).ToList();
            return new YzTradeinfo { BuyerPhone = plain[0], DeliveryAddress = plain[1], ReceiverName = plain[2], ReceiverTel = plain[3] };
        }
    }
}
