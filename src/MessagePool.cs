/*
 * At construction, registers each server message id with the class names of its message and its
 * handler in the base pool.
 */
using Selrifen.NetWorker;

public class MessagePool : NetMessagePool
{
    public MessagePool()
    {
        // Message and handler names are passed as strings, so renaming either class has to be
        // matched here by hand.
        Register(101101, "ResLoginUserSuccessMessage", "ResLoginUserSuccessHandler");
        Register(101102, "ResQuitPlayerMessage", "ResQuitPlayerHandler");
        Register(102101, "ResPlayerBaseInfoMessage", "ResPlayerBaseInfoHandler");
        Register(104101, "ResCardGroupInfoMessage", "ResCardGroupInfoHandler");
        Register(104102, "ResCardLibInfoMessage", "ResCardLibInfoHandler");
        Register(104103, "ResCreateCardGroupResultMessage", "ResCreateCardGroupResultHandler");
        Register(104104, "ResSetCardGroupResultMessage", "ResSetCardGroupResultHandler");
        Register(104105, "ResDeleteCardGroupResultMessage", "ResDeleteCardGroupResultHandler");

    }
}
