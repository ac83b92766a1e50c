namespace QUADABEX
{
	/// <summary>
	/// The gap before 98 keeps recovery and refund apart from the normal payment states.
	/// </summary>
	public enum MarketPaymentStatus
	{
		// 결제 완료
		PaymentCompleted = 0,
		// 결제 취소
		PaymentCancellation = 1,
		// 결제 복구
		RepaymentCompleted = 98,
		// 환불
		Refund = 99,
	}
}
