// Stand-in for the app store that InApp_Manager calls. It answers every purchase and every
// ownership question "unpaid"; only a test's own call to AnswerPaidForTest makes it answer "paid".
public static class Store
{
    private static bool s_answerPaid;

    public static void AnswerPaidForTest(bool paid)
    {
        s_answerPaid = paid;
    }

    public static bool IsOwned(string productId)
    {
        return s_answerPaid;
    }

    public static bool Purchase(string productId)
    {
        return s_answerPaid;
    }
}
