// Stand-in for the pay server (PayHttpManager): it verifies nothing and answers every payment
// unpaid (resultCode 2, errorCode VerifyFailed) unless a test sets paid.
using Proto;
using UnityEngine;

public class PayServer : ProtoStandIn
{
    public bool paid;

    protected override ProtoResponseBasic Handle(MsgCode code, string json)
    {
        ProtoResponseBasic reply = code == MsgCode.PayIOSVerify ? new PayIosResponse() : new PayResponse();
        reply.playerGUID = JsonUtility.FromJson<PayRequest>(json).playerGUID;
        if (code != MsgCode.PayVerify && code != MsgCode.PayIOSVerify)
        {
            return Fail(reply, ErrorCode.Unknown);
        }
        if (!paid)
        {
            return Fail(reply, ErrorCode.VerifyFailed);
        }
        reply.resultCode = 1;
        return reply;
    }
}
