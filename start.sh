#!/usr/bin/env bash
# Starts MariaDB, loads db/schema.sql with its sample, builds the data layer into src/bin/,
# and serves src/ with fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT (8080).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}

if ! mysqladmin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql: /run/mysqld
    (mysqld_safe >/dev/null 2>&1 &)
    for i in $(seq 60); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -e "CREATE DATABASE IF NOT EXISTS pos; CREATE USER IF NOT EXISTS 'pos'@'localhost' IDENTIFIED BY 'pos';
    GRANT ALL ON pos.* TO 'pos'@'localhost';"
mysql pos < db/schema.sql

dotnet build DataLayer -c Release -v q -nologo

pkill -f "fastcgi-mono-server4.exe /applications=/:$PWD/src" || true
nohup fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:$FCGI_PORT > /tmp/redeem-fastcgi.log 2>&1 &
cat > /tmp/redeem-nginx.conf <<CONF
pid /tmp/redeem-nginx.pid;
events {}
http {
    server {
        listen 127.0.0.1:$PORT;
        root $PWD/src;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c /tmp/redeem-nginx.conf -s reload 2>/dev/null || nginx -c /tmp/redeem-nginx.conf

PAGE="http://127.0.0.1:$PORT/addRedeemManagementOption.aspx"
# Waits for the server, and for the page's first compile
for i in $(seq 120); do curl -sf -o /dev/null -m 120 "$PAGE?type=1&id=1" && break; sleep 1; done
echo "$PAGE?type=1&id=1"
echo "$PAGE?type=2&id=1"
