#!/usr/bin/env bash
# Printer stand-in: the receipt printer is a device, so a CUPS-PDF queue from Debian stands in
# for it. This installs CUPS and cups-pdf (and poppler-utils to read the PDFs back), starts cupsd
# where it is not running, and makes the queue "Receipt" the default printer. Each job is
# written as a PDF into /var/spool/cups-pdf/receipts.
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get install -y cups printer-driver-cups-pdf poppler-utils fonts-wqy-microhei
sed -i 's|^Out .*|Out /var/spool/cups-pdf/receipts|' /etc/cups/cups-pdf.conf
mkdir -p /var/spool/cups-pdf/receipts
lpstat -r | grep -q "is running" || cupsd
for i in $(seq 1 30); do lpstat -r | grep -q "is running" && break; sleep 1; done
lpadmin -p Receipt -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d Receipt
