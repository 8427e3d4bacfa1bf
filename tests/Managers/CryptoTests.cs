using DorbeRo.Managers;
using NUnit.Framework;

namespace Tests.Managers
{
    public class CryptoTests
    {
        [Test]
        public void WhatIsEncryptedDecryptsBackAndIsNotPlain()
        {
            ICryptoManager crypto = new CryptoManager();
            string encrypted = crypto.Encrypt("{\"playerId\":\"old-42\"}");

            Assert.AreNotEqual("{\"playerId\":\"old-42\"}", encrypted);
            Assert.AreEqual("{\"playerId\":\"old-42\"}", crypto.Decrypt(encrypted));
        }
    }
}
