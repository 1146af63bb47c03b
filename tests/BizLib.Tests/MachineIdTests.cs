/*
 * Checks SysUtil's machine ids against what the platform reports directly. The MAC address must
 * belong to an interface that is up and has an IPv4 address. The CPU id must be eight hex digits
 * whose lowest digit matches the stepping in /proc/cpuinfo.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class MachineIdTests
    {
        [Fact]
        public void MacAddressIsOfAnInterfaceThatIsUpWithIPv4()
        {
            string[] arrMacs = NetworkInterface.GetAllNetworkInterfaces()
                .Where(ni => ni.OperationalStatus == OperationalStatus.Up
                    && ni.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                .Select(ni => BitConverter.ToString(ni.GetPhysicalAddress().GetAddressBytes()).Replace('-', ':'))
                .ToArray();
            string strMac = SysUtil.GetPcMacAdd();
            // Six upper-case pairs are required, so an interface with an empty physical address
            // would fail here.
            Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", strMac);
            Assert.Contains(strMac, arrMacs);
        }

        [Fact]
        public void CpuIdIsThisProcessorsSignature()
        {
            // The stepping is the lowest hex digit of the x86 signature.
            string strCpuInfo = File.ReadAllText("/proc/cpuinfo");
            string strCpuId = SysUtil.GetCpuID();
            Assert.Matches("^[0-9A-F]{8}$", strCpuId);
            // Multiline lets ^ match at each line, and the first processor's stepping is used.
            // Without a stepping line, as on ARM, the check is skipped.
            Match m = Regex.Match(strCpuInfo, @"^stepping\s*:\s*(\d+)", RegexOptions.Multiline);
            if (m.Success)
            {
                // For example, stepping 10 must show as A in the last hex digit.
                Assert.Equal(int.Parse(m.Groups[1].Value) & 0xF, Convert.ToInt32(strCpuId, 16) & 0xF);
            }
        }
    }
}
