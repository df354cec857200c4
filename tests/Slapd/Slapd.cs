using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BelriZo.Tests
{
    /// <summary>
    /// An OpenLDAP server of the test's own (Debian's slapd, .ci/run installs it) on a free loopback port, with its
    /// configuration and database in a temporary folder: dc=example,dc=test with ou=People holding alice and bob
    /// (passwords alice-pw and bob-pw, each may change their own) and the group staff of both. The directory's
    /// account is the server's manager, cn=admin (secret). Stopped and removed on Dispose.
    /// </summary>
    public sealed class Slapd : IDisposable
    {
        public const string Base = "dc=example,dc=test";
        public const string Admin = "cn=admin," + Base;
        public const string AdminPassword = "secret";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "slapd-" + Guid.NewGuid().ToString("N"));
        private readonly Process _process;

        public Slapd()
        {
            Directory.CreateDirectory(Path.Combine(_root, "db"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(Path.Combine(_root, "slapd.conf"), string.Join("\n",
                "include /etc/ldap/schema/core.schema", "include /etc/ldap/schema/cosine.schema",
                "include /etc/ldap/schema/inetorgperson.schema", "pidfile " + _root + "/slapd.pid",
                "modulepath /usr/lib/ldap", "moduleload back_mdb", "database mdb", "suffix \"" + Base + "\"",
                "rootdn \"" + Admin + "\"", "rootpw " + AdminPassword, "directory " + _root + "/db",
                "access to attrs=userPassword by self write by anonymous auth by * none", "access to * by * read", ""));
            // -d 0 keeps slapd in the foreground, so this process is the server.
            _process = Process.Start(new ProcessStartInfo("/usr/sbin/slapd", "-d 0 -h ldap://127.0.0.1:" + Port + "/ -f " + _root + "/slapd.conf")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            _process.BeginErrorReadLine();
            _process.BeginOutputReadLine();
            for (var tries = 0; !CanBind(Admin, AdminPassword); tries++)
            {
                if (tries == 50 || _process.HasExited) throw new InvalidOperationException("slapd did not start");
                Thread.Sleep(100);
            }
            var added = Tool("ldapadd", "-D " + Admin + " -w " + AdminPassword, string.Join("\n",
                "dn: " + Base, "objectClass: dcObject", "objectClass: organization", "o: Example", "dc: example", "",
                "dn: ou=People," + Base, "objectClass: organizationalUnit", "ou: People", "",
                Person("alice", "Alice Example"), Person("bob", "Bob Example"),
                "dn: cn=staff,ou=People," + Base, "objectClass: groupOfNames", "cn: staff", "member: " + Dn("alice"), "member: " + Dn("bob"), ""));
            if (added != 0) throw new InvalidOperationException("ldapadd failed");
        }

        public int Port { get; }

        public static string Dn(string uid) => "uid=" + uid + ",ou=People," + Base;

        /// <summary>Whether the server takes a simple bind with that name and password (ldapwhoami).</summary>
        public bool CanBind(string dn, string password)
        {
            var file = Path.Combine(_root, "password");
            File.WriteAllText(file, password);
            return Tool("ldapwhoami", "-D \"" + dn + "\" -y " + file, null) == 0;
        }

        /// <summary>The entry's entryUUID, the directory's unique id for it.</summary>
        public string EntryUuid(string dn)
        {
            var output = new StringWriter();
            Tool("ldapsearch", "-LLL -b \"" + dn + "\" -s base entryUUID", null, output);
            return output.ToString().Split(new[] { "entryUUID: " }, StringSplitOptions.None)[1].Trim();
        }

        private static string Person(string uid, string name) => string.Join("\n", "dn: " + Dn(uid), "objectClass: inetOrgPerson",
            "uid: " + uid, "cn: " + name, "sn: Example", "mail: " + uid + "@example.test", "userPassword: " + uid + "-pw", "", "");

        private int Tool(string name, string arguments, string input, TextWriter output = null)
        {
            var tool = Process.Start(new ProcessStartInfo("/usr/bin/" + name, "-x -H ldap://127.0.0.1:" + Port + "/ " + arguments)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
            tool.StandardInput.Write(input ?? "");
            tool.StandardInput.Close();
            var text = tool.StandardOutput.ReadToEnd();
            tool.WaitForExit();
            output?.Write(text);
            return tool.ExitCode;
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }
}
