/// <summary>
/// The request BackendController sends as "subsData": the mobile number, the transaction type
/// ("1" mystery box, "3" status, "4" register / send code, "7" verify, "8" retake control or
/// unsubscribe, "1995" clear), the verification code and the resend flag ("1" resend, "0" first).
/// </summary>
public class SubsDataParams
{
	public string min;
	public string transType;
	public string code;
	public string resend;

	public void SetValues(string min, string transType, string code = "", string resend = "")
	{
		this.min = min;
		this.transType = transType;
		this.code = code;
		this.resend = resend;
	}
}
