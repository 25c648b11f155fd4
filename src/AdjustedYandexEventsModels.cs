/*
 * Serializable data models for revenue reporting: a revenue record holding price, currency,
 * product, optional receipt and payload, and a receipt holding data, signature and transaction ID.
 */
using System;
using UnityEngine;

[Serializable]
public struct YandexAppMetricaRevenue
{
	
	[Obsolete]
	public double? Price { get; private set; }

	public decimal? PriceDecimal { get; private set; }

	public int? Quantity { get; set; }

	public string Currency { get; private set; }

	public string ProductID { get; set; }
	public YandexAppMetricaReceipt? Receipt { get; set; }
	public string Payload { get; set; }

	[Obsolete("This property is obsolete. Use the PriceDecimal property instead.")]
	public YandexAppMetricaRevenue(double price, string currency) : this()
	{
		Price = price;
		Currency = currency;
	}

	/// <summary>
	/// Preferred constructor: sets PriceDecimal and Currency, leaving the obsolete Price null.
	/// </summary>
	public YandexAppMetricaRevenue(decimal priceDecimal, string currency) : this()
	{
		PriceDecimal = priceDecimal;
		Currency = currency;
	}
}

[Serializable]
public struct YandexAppMetricaReceipt
{
	public string Data { get; set; }
	public string Signature { get; set; }
	public string TransactionID { get; set; }
}
