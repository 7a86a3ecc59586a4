/*
 * Checks the licence gate of Pro with no valid key. Below the free element count it allows; at the
 * count it refuses and shows a message that carries the machine serial. A key in the ini that does
 * not match the serial is refused.
 */
using Fendatra;
using Xunit;

/// <summary>Licence: only what the code allows without a key.</summary>
[Collection("Ui")]
public class LicenceTests
{
    [Fact]
    public void AboveTheFreeCountTheLicenceMessageShowsTheSerialAndRefuses()
    {
        using (Ui U = new Ui())
        {
            string Ini = U.File("app.ini", "[Divers]", "Licence1=12345", "Licence2=abc");
            // 9 elements is under the limit of 10 and is allowed without a message; 10 is the
            // first count refused.
            Assert.True(Pro.Autorisation(9, Ini, 10));
            U.Answer("OK");
            Assert.False(Pro.Autorisation(10, Ini, 10));
            Assert.Contains("plus de 10 éléments", U.Shown[0]);
            Assert.Contains("Envoyez votre numéro de série : " + Pro.GetSerial() + "\n", U.Shown[0]);
            Assert.Matches("^[0-9]+$", Pro.GetSerial());
        }
    }

    [Fact]
    public void AKeyThatDoesNotMatchIsRefused()
    {
        using (Ui U = new Ui())
        {
            string Ini = U.File("app.ini", "[Divers]", "Licence1=12345", "Produit3=99999");
            Assert.False(Pro.SerialOK("12345"));
            Assert.False(Pro.Autorisation2(Ini));
            Assert.Equal(0, Pro.Autorisation2(Ini, "Produit", 11));
            // SetLocal(1) gives the English message; it is set back to 0 before the assertion so
            // the other tests keep the French texts.
            Local.SetLocal(1);
            U.Answer("OK");
            Pro.MessageLicence(0);
            Local.SetLocal(0);
            Assert.Equal("Get a license # at www.license-store.example\n\nYour serial number : " + Pro.GetSerialAsym(), U.Shown[0]);
        }
    }
}
